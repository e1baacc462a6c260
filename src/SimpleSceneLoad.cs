using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene loader found by its tag "SimpleSceneLoad": a plain load, or a load through Photon so
/// that the room's other players follow.
/// </summary>
public class SimpleSceneLoad : MonoBehaviour
{
    public void LoadLevel(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    public void LoadLevelForPhoton(string scene)
    {
        PhotonNetwork.LoadLevel(scene);
    }
}
