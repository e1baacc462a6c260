/*
 * Bundles a tile object, a card id and a continue flag, all set by one constructor.
 */
using UnityEngine;

public class defResponseData
{
  public GameObject attackTile;
  public int cardID;
  public bool Continue;
  public defResponseData(GameObject tile, int cardId, bool ContinueAct)
  {
    attackTile = tile;
    cardID = cardId;
    Continue = ContinueAct;
  }
}
