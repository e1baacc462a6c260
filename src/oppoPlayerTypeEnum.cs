/// <summary>
/// Who the opponent is: another person or the computer.
/// </summary>
public enum oppoPlayerTypeEnum
{
    human,
    machine
}
