/// <summary>
/// Groups two public string constants, SearchPlayers and Map, in one class.
/// </summary>
public class RoomProperty {

  public const string SearchPlayers = "SP";
  public const string Map = "ABCR0";
    
}
