/*
 * Lets the player drag units around the board during the Position phase and settle them when
 * released. A drag starts only in Position state when no unit is already being handled. A
 * repeating check then keeps the unit flagged as not dropped while abCase scores the squares it
 * passes over. On release, SimuOnDrop moves the unit onto the scored square, or back to its stable
 * square when the highlight is red. OnEndDrag covers releases where no drop handler ran.
 * staticOnDrop places a unit on its recorded square without checking the highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag-and-drop for units during the Position phase: follows the pointer, then snaps to the square
/// chosen by abCase or goes back to the unit's stable position.
/// </summary>
public class abUnitDrag : MonoBehaviour, IDragHandler, IDropHandler, IBeginDragHandler, IEndDragHandler
{
    private Camera _mainCamera = null;
    /// <summary>
    /// Depth passed to ScreenToWorldPoint, which sets how far in front of the camera the dragged
    /// object is placed.
    /// </summary>
    public float DistanceToCamera;

    /// <summary>
    /// Red is the rejection signal written by abCase into the unit's highlight sprite.
    /// </summary>
    Color caseColorErr = Color.red;
    private SpriteRenderer sousUnit;

    /// <summary>
    /// Unit currently in hand. While it is non-null no new drag can start, and checkDragable keeps
    /// running.
    /// </summary>
    GameObject handledObj;

    public bool dragableItem;

    public abUnits dgoAbUnit;

    void Awake()
    {
        _mainCamera = Camera.main;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if ((sharedData.Instance.gameManager.gameState == gameStateEnum.Position) && (handledObj == null))
        {
            dragableItem = false;

            // The grabbed unit is the object under the pointer, not necessarily this component's
            // own object.
            GameObject dgo = eventData.pointerEnter;
            if ((dgo != null) && (dgo.GetComponent<abUnits>() != null))
            {
                dgo.GetComponent<abUnits>().changeZonUnit(2);
                handledObj = dgo;

                // Polls every 0.01 s because the unit's draggable flag can change after the drag
                // begins.
                InvokeRepeating("checkDragable", 0f, 0.01f);
            }
        }
    }

    private void checkDragable()
    {
        if (handledObj != null)
        {
            dgoAbUnit = handledObj.GetComponent<abUnits>();

            dragableItem = dgoAbUnit.draggable;

            // Marks a draggable unit as in flight each tick so squares keep showing red over
            // occupied cells until it is dropped.
            if (dragableItem)
            {
                dgoAbUnit.dropped = false;
                dgoAbUnit.positioned = false;
            }
        }
        else
        {
            // Stops itself on the first tick after handledObj is cleared by a drop or drag end.
            CancelInvoke("checkDragable");
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        

        // If the unit is still flagged not dropped, no OnDrop or SimuOnDrop handled this release.
        if (dragableItem && (handledObj != null))
        {
            abUnits data = handledObj.GetComponent<abUnits>();

            // No drop handler ran, so the unit is returned to its last stable square, 0.15 above it
            // as drops place it.
            if (!data.dropped)
            {
                GameObject OldGO = GameObject.Find(data.unitCasePostionStable);
                Vector2 GOOpos = OldGO.transform.position;
                Vector2 newpos = new Vector2(GOOpos.x, GOOpos.y + 0.15f);
                handledObj.transform.position = newpos;

                data.posIsNotOK();
                data.dropped = true;
                handledObj = null;
            }
        }
        // Clearing here also stops the checkDragable polling and allows the next drag.
        handledObj = null;
        sharedData.Instance.gameManager.enableColliders();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (dragableItem && (sharedData.Instance.gameManager.gameState == gameStateEnum.Position))
        {
            var pos = new Vector3(eventData.position.x, eventData.position.y, DistanceToCamera);
            var worldPos = _mainCamera.ScreenToWorldPoint(pos);
            // This moves the object carrying this component, while the squares react to the unit's
            // own collider.
            transform.localPosition = worldPos;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if ((handledObj != null) && (dragableItem))
        {
            SimuOnDrop(handledObj);

            dragableItem = false;
        }
    }

    /// <summary>
    /// Settles a released unit in one of four cases: a new valid square is accepted; a red
    /// highlight restores every stable position and the stable orientation; a moved unit released
    /// on its stable square is re-placed as OK; and a unit still at its start position is sent back
    /// and marked not OK.
    /// </summary>
    public void SimuOnDrop(GameObject droppedGO)
    {
        if (droppedGO != null)
        {
            abUnits data = droppedGO.GetComponent<abUnits>();
            SpriteRenderer sousUnit = data.sousUnitHL.GetComponent<SpriteRenderer>();
            data.dropped = true;
            GameObject go = GameObject.Find(data.unitCasePostion);

            // Accepts only a found square that differs from the stable one and was not marked red
            // by abCase. Units sit 0.15 above the square's centre.
            if ((go != null) && (data.unitCasePostion != data.unitCasePostionStable) && (sousUnit.color != caseColorErr))
            {
                data.positioned = true;
                data.isStartPosition = false;
                Vector2 newpos = go.transform.position;
                Vector2 newpos2 = new Vector2(newpos.x, newpos.y + 0.15f);
                droppedGO.transform.position = newpos2;
                data.eraseOldDropCases(true);
            }
            else if ((go != null) && (sousUnit.color == caseColorErr))
            {
                // Each stable field is copied back, so the squares around the unit match its
                // restored orientation before reCheckPos runs.
                data.unitCasePostion = data.unitCasePostionStable;
                data.unitCasePosAvant = data.unitCasePosAvantStable;
                data.unitCasePosApres = data.unitCasePosApresStable;
                data.unitCasePosAvantDr = data.unitCasePosAvantDrStable;
                data.unitCasePosAvantGa = data.unitCasePosAvantGaStable;
                data.isLeftOriented = data.IsLeftOrientedStable;

                GameObject OldGO = GameObject.Find(data.unitCasePostionStable);
                Vector2 GOOpos = OldGO.transform.position;
                Vector2 newpos3 = new Vector2(GOOpos.x, GOOpos.y + 0.15f);
                droppedGO.transform.position = newpos3;

                //Flip la carte en poitillé
                float yRot = (data.isLeftOriented ? 180 : 0);
                // Left orientation turns the object 180 degrees around Y and flips the highlight
                // and shadow depths, so they keep the same side relative to the unit.
                float newZHL = (data.isLeftOriented ? -0.4f : 0.4f);
                float newZ = (data.isLeftOriented ? -0.1f : 0.1f);

                Vector2 curLocPos = data.sousUnitHL.transform.localPosition;
                Vector2 curLocPosShadow = data.shadowHL.transform.localPosition;

                transform.eulerAngles = new Vector3(0f, yRot, 0f);
                data.sousUnitHL.transform.localPosition = new Vector3(curLocPos.x, curLocPos.y, newZHL);
                data.shadowHL.transform.localPosition = new Vector3(curLocPosShadow.x, curLocPosShadow.y, newZ);

                data.reCheckPos(data);
            }
            else if (!data.isStartPosition && (go != null) && (data.unitCasePostion == data.unitCasePostionStable))
            {
                GameObject oldgo = GameObject.Find(data.unitCasePostionStable);
                Vector2 oldgopos = oldgo.transform.position;
                droppedGO.transform.position = new Vector2(oldgopos.x, oldgopos.y + 0.15f);
                data.posIsOK();
                data.positioned = true;
                // This is the unit's own sousUnit field, not the highlight renderer used for the
                // red checks.
                data.sousUnit.color = Color.white;
            }
            else if (data.isStartPosition)
            {
                GameObject oldgo = GameObject.Find(data.unitCasePostionStable);
                Vector2 oldgopos = oldgo.transform.position;
                Vector2 newpos = new Vector2(oldgopos.x, oldgopos.y + 0.15f);
                droppedGO.transform.position = newpos;
                data.posIsNotOK();
            }
            // Every case ends with changeZonUnit(0), undoing the changeZonUnit(2) applied when the
            // drag began.
            data.changeZonUnit(0);
        }
    }

    /// <summary>
    /// Places the unit on its recorded square with no red or stable-square check, applies its
    /// orientation, then marks it OK.
    /// </summary>
    public void staticOnDrop(GameObject droppedGO)
    {
        if (droppedGO != null)
        {
            abUnits data = droppedGO.GetComponent<abUnits>();
            data.dropped = true;
            GameObject go = GameObject.Find(data.unitCasePostion);
            Vector2 newpos = go.transform.position;
            Vector2 newpos2 = new Vector2(newpos.x, newpos.y + 0.15f);
            droppedGO.transform.position = newpos2;
            data.changeZonUnit(0);

            float yRot = (data.isLeftOriented ? 180 : 0);
            float newZHL = (data.isLeftOriented ? -0.4f : 0.4f);
            float newZ = (data.isLeftOriented ? -0.1f : 0.1f);

            Vector2 curLocPos = data.sousUnitHL.transform.localPosition;
            Vector2 curLocPosShadow = data.shadowHL.transform.localPosition;

            transform.eulerAngles = new Vector3(0f, yRot, 0f);
            data.sousUnitHL.transform.localPosition = new Vector3(curLocPos.x, curLocPos.y, newZHL);
            data.shadowHL.transform.localPosition = new Vector3(curLocPosShadow.x, curLocPosShadow.y, newZ);

            data.posIsOK();
            data.reCheckPos(data);
        }
    }
}
