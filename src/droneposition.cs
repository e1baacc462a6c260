/*
 * Calls plateau.uncoverUnitsInTiles once, when this object's x reaches the shared card tile's x;
 * enabling the object re-reads the tile and re-arms the one-shot flag.
 */
using UnityEngine;

public class droneposition : MonoBehaviour {

public GamePlateauManager plateau;

GameObject tile;
int fusible;

// Use this for initialization
void Start () {

  tile = sharedData.cardTile;
  fusible = 1;

}

void OnEnable()
{
  tile = sharedData.cardTile;
  fusible = 1;
}


void FixedUpdate()
{

      if (this.transform.position.x >= tile.transform.position.x && fusible ==1){

        this.plateau.uncoverUnitsInTiles();

        fusible = 0;

      }

}

}
