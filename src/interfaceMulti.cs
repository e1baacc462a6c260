/*
 * Drives the rematch exchange: the local button sends or accepts a request through local player
 * commands, an incoming request shows a button or answer object, and a persistent flag gates the
 * restart scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class interfaceMulti : MonoBehaviour {

    public static interfaceMulti Instance { get; private set; }
    private void Awake() {
        if (Instance == null) Instance = this;  // Ok because Instance can be null
        else {
            DestroyImmediate(Instance.gameObject);  // Destroy gameObject because Instance already exists
            Instance = this;
        }
    }
    public GameObject NetworkManagerGameObject;

    public MatchController matchController;
    public GameObject revengeBT;
    public GameObject revengeAnswer;
    public bool revengeCaller;
    public bool incomingRevengeReceived;

    /// <summary>
    /// If a request was already received and this player is also the caller, the call does nothing.
    /// </summary>
    public void revanche()
    {
        if (!incomingRevengeReceived)
        {
            revengeCaller = true;
            PersistentManagerScript.Instance.isRevenge = true;
            matchController.playerIsOnLocal.CallCmdSendRevenge();
        }
        else if (!revengeCaller)
        {
            matchController.playerIsOnLocal.CallCmdAccepRevenge();
        }
    }

    public void callForRevenge()
    {
        PersistentManagerScript.Instance.isRevenge = true;
        // A player who sent the request sees revengeAnswer, and the other player sees revengeBT to
        // accept.
        if (!revengeCaller)
        {
            revengeBT.SetActive(true);

        }
        else
        {
            revengeAnswer.SetActive(true);
        }

    }

    public void loadRevenge()
    {
        // The flag is set by revanche and callForRevenge.
        if (PersistentManagerScript.Instance.isRevenge)
        {
            SceneManager.LoadScene("restartintermediate");
        }
    }
}
