/// <summary>
/// The state of the level being played, kept in BreakoutGame.gameState.
/// </summary>
public enum BreakoutGameState
{
    abouttoplay,
    playing,
    paused,
    won,
    lost
}
