/*
 * Pairs the two networked players once both have started and the local one is known.
 * OnPlayerStarted collects up to two players and OnPlayerStartedLocal records the local one. Both
 * then call Configure, which returns early until both conditions hold, so the calls may arrive in
 * any order. Configure then takes the other listed player as remote, assigns host and client from
 * the local player's isServer flag, marks players present, draws the board and closes the waiting
 * dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MatchController : MonoBehaviour
{
    public netPlayer playerIsOnLocal;
    public netPlayer playerIsRemote;
    public netPlayer playerIsOnHost;
    public netPlayer playerIsClient;


    public bool playersArePresent;
    public static MatchController Instance { get; private set; }

    public List<netPlayer> players = new List<netPlayer>();

    void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate (Instance.gameObject);
        }
        Instance = this;
    }



    public void OnPlayerStarted(object sender)
    {
        // Calls after the second player are ignored and do not reconfigure.
        if (players.Count < 2)
        {
        players.Add((netPlayer)sender);

        Configure();
        }
    }

    public void OnPlayerStartedLocal(object sender)
    {
        playerIsOnLocal = (netPlayer)sender;

        Configure();
    }


void Configure()
{

  if (playerIsOnLocal == null || players.Count < 2)
  {
    return;
  }

  // retourne quand pas assez de joueurs

    for(int i = 0; i < players.Count; i++)
    {
        if(players[i] != playerIsOnLocal)
        {
            playerIsRemote = players[i];
            break;
        }
    }

    // on va définir ici qui est l'hote
    playerIsOnHost = playerIsOnLocal.isServer ? playerIsOnLocal : playerIsRemote;
    playerIsClient = playerIsOnLocal.isServer ? playerIsRemote : playerIsOnLocal;


    // quand tous les prefabs sont la
    if (players.Count <= 2) {
    playersArePresent = true;
    netplateau.Instance.drawPlateauWhenReady();

    DialogWaitingForOpp.Instance.Close();

    }


}

}
