/// <summary>
/// Which side plays (or defends) on a board.
/// </summary>
public enum playerTurnEnum
{
    playerOne,
    playerTwo
}
