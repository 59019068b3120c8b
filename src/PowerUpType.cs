// Stage files store this (StageEnemy.item), so the order is fixed.
public enum PowerUpType
{
    None = 0,
    Health = 1,
    Shield = 2,
    Upgrade = 3,
    Super = 4,
    Boost = 5,
    Random = 6
}

public enum AirplaneType
{
    Player = 0,
    Enemy = 1,
    Boss = 2
}

public enum AISkillStatus
{
    Off = 0,
    On = 1
}
