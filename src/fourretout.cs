using UnityEngine;
using UnityEngine.SceneManagement;

public class fourretout : MonoBehaviour {

  // Use this for initialization
  void Start () {

  }

  // Update is called once per frame
  void Update () {
    // Escape returns to the menu only when this object is inactive.
    if (Input.GetKeyDown (KeyCode.Escape)) { 
      if(!this.gameObject.activeSelf){
        SceneManager.LoadScene ("MainMenu");
      }
    }
  }

  public void letsGoBack() {
    SceneManager.LoadScene ("MainMenu");
  }

}
