using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Random = UnityEngine.Random;

/// <summary>
/// Simple custom button that allows callbacks to differentiate between long holds and short clicks
///
/// Use it on a EventSystem object with a scene GUI Raycaster component
/// Add a GUI image, add this component
///
/// Invokes a unity event if the button is held longer than the set time
/// </summary>
/// <example>
/// Add this component to a GUI image or text
/// </example>
public class ButtonLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{

    [Tooltip("How long must pointer be down on this object to trigger a long press")]
    [SerializeField]
    private float holdTime = 0.75f;

    public UnityEvent onLongPress = new UnityEvent();

    /// <summary>
    /// Calls OnLongPress by name after holdTime seconds. Renaming that method breaks this string
    /// and both cancels.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        Invoke("OnLongPress", holdTime);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing or leaving before holdTime cancels every pending call, so a short click never
        // fires onLongPress.
        CancelInvoke("OnLongPress");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        CancelInvoke("OnLongPress");
    }

    private void OnLongPress()
    {
        onLongPress.Invoke();
    }
}
