/*
 * Keeps a single instance, and on playTurn moves the shared game manager's state from Playing to
 * Waiting; any other state is left unchanged.
 */
using UnityEngine;
using Prime31;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IaPlayerNet : MonoBehaviour
{

  public static IaPlayerNet Instance { get; private set; }

  void Awake()
{
    if (Instance != null)
    {
        DestroyImmediate (Instance.gameObject);
    }
    Instance = this;
}

// Use this for initialization
void Start()
{
}

public void playTurn()
{

	if (sharedData.Instance.gameManager.gameState == gameStateEnum.Playing)
	{
    sharedData.Instance.gameManager.gameState = gameStateEnum.Waiting;
	}
}



}
