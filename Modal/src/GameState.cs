/// <summary>
/// Lists five game phases: initializing, running, in a checkpoint, game over and restarting.
/// </summary>
public enum GameState
{
    Initializing,
    Running,
    InCheckpoint,
    Gameover,
    Restarting
}
