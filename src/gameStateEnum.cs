/// <summary>
/// Phases of a match: Position while the units are placed, Playing on the local player's turn,
/// Waiting while the other side plays, GameOver once a side has lost all its units.
/// </summary>
public enum gameStateEnum
{
    Position,
    Playing,
    Waiting,
    GameOver
}
