using UnityEngine;

/// <summary>
/// Scene-wide references for the board scripts: the scene's board, and the square a flying card
/// object (drone, plane) aims at.
/// </summary>
public class sharedData : MonoBehaviour
{
    public static sharedData Instance { get; private set; }

    public GamePlateauManager gameManager;

    public static GameObject cardTile;

    void Awake()
    {
        Instance = this;
    }
}
