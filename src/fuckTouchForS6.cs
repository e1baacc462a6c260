/*
 * Turns a finger or left-mouse release over this object into a single button action. Pointer enter
 * and exit record the name of the object under the pointer. Update feeds every touch, or the mouse
 * when there are no touches, into HandleTouch. HandleTouch acts only on an Ended phase while the
 * recorded name equals this object's name. It plays a tick, calls seeRank or GotoShop according to
 * whatToCall, and blocks further clicks for 0.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class fuckTouchForS6 : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

  string mouveIsOverObject;
  bool clickOneTimeYo = true;
  public string whatToCall;

  public void OnPointerEnter(PointerEventData eventData)
  {
     if (eventData.pointerCurrentRaycast.gameObject != null)
      {
        mouveIsOverObject = eventData.pointerCurrentRaycast.gameObject.name;
      }
  }

  public void OnPointerExit(PointerEventData eventData)
  {
    mouveIsOverObject = null;
  }

    void Update() {
        foreach (Touch touch in Input.touches) {
            HandleTouch(touch.fingerId, Camera.main.ScreenToWorldPoint(touch.position), touch.phase, touch.position);
        }

        // Mouse input check:
        if (Input.touchCount == 0) {
            if (Input.GetMouseButtonDown(0)) {
                // The mouse is passed with finger id 10; HandleTouch uses neither the id nor
                // either position.
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Began, Input.mousePosition);
            }
            if (Input.GetMouseButton(0)) {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Moved, Input.mousePosition);
            }
            if (Input.GetMouseButtonUp(0)) {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Ended, Input.mousePosition);
            }
        }
    }

  void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase, Vector3 touchPos)
  {
    // clickOneTimeYo stops a second Ended phase in the same 0.2 s window, such as another finger
    // lifting, from triggering the action twice.
    if (touchPhase == TouchPhase.Ended && clickOneTimeYo && mouveIsOverObject == this.name)
    {
      clickOneTimeYo = false;
      soundManager.Instance.playFXSound(soundManager.Instance.tick);

      if (whatToCall == "seeRank")
      {
        HomeManager.Instance.seeRank();
      }

      if (whatToCall == "Shop")
      {
        HomeManager.Instance.GotoShop();
      }
      StartCoroutine(clickAgain());
    }


  }

  IEnumerator clickAgain()
  {
    yield return new WaitForSeconds(0.2F);
    clickOneTimeYo = true;
  }




}
