// Raised when a plane is killed.
public delegate void OnAirplaneKilled(Airplane plane);
