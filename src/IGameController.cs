// What the play loop asks of the scene that runs it.
public interface IGameController
{
    void StartGame();
    void FinishGame(bool canRevive);
    void PauseGame();
    void UpdateCombo();
    void OnAIDied();
}
