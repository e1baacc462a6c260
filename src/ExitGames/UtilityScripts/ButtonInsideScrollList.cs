/*
 * Stops an enclosing ScrollRect from scrolling while this button is held, so a press is not taken
 * as a drag of the list.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;
using UnityEngine.EventSystems;

namespace ExitGames.UtilityScripts
{
    public class ButtonInsideScrollList : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private ScrollRect scrollRect;

        void Start()
        {
            // May find no ScrollRect; both handlers then do nothing.
            this.scrollRect = this.GetComponentInParent<ScrollRect>();
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (this.scrollRect != null)
            {
                // StopMovement halts any ongoing inertia before the ScrollRect is disabled.
                this.scrollRect.StopMovement();
                this.scrollRect.enabled = false;
            }
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            // Re-enables the ScrollRect only if it is still disabled.
            if (this.scrollRect != null && !this.scrollRect.enabled)
            {
                this.scrollRect.enabled = true;
            }
        }
    }
}
