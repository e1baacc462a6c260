/*
 * Places, rotates and drags a board unit during the placement phase, and keeps the board's case
 * occupancy in step with it. Each unit names up to five cases (centre, front, back, front-left and
 * front-right) in three sets: origin, current hover and last stable. posIsOK claims the hover
 * cases and copies them into the stable set, and eraseOldDropCases frees the stable ones. A short
 * click rotates the unit and a long press raises onLongPress. After a change, checkOtherUnits and
 * reCheckPos re-test the other units that are still misplaced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class abUnits : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
  public Vector2 unitPos;
  /// <summary>
  /// Highlight child that is shown only while draggable is true; its local z is set to 0.4 or -0.4
  /// depending on orientation.
  /// </summary>
  public GameObject sousUnitHL;
  /// <summary>
  /// Its colour doubles as the placement verdict: red means blocked or touching a board boundary,
  /// and both rotation and reCheckPos branch on it.
  /// </summary>
  public SpriteRenderer sousUnit;
  public GameObject shadowHL;
  /// <summary>
  /// Sprite swapped in one second after IsDestroyed becomes true.
  /// </summary>
  public Sprite destroyed;
  public bool IsDestroyed;
  /// <summary>
  /// Makes sure the destroyed-sprite coroutine starts only once.
  /// </summary>
  bool markedDestroyed;
  public bool dropped;
  public bool positioned;
  public bool draggable;
  public bool isLeftOriented;
  [Header("cases d'origine")]
  public string PostionCentre, PostionAvant, PostionApres, PostionAvantGa, PostionAvantDr;
  /// <summary>
  /// Case names currently under the unit; a null or empty entry means the unit does not cover that
  /// slot, and posIsOK skips it.
  /// </summary>
  [Header("cases en survol/mouvement")]
  public string unitCasePostion, unitCasePosAvant, unitCasePosApres, unitCasePosAvantGa, unitCasePosAvantDr;
  /// <summary>
  /// Snapshot of the last committed position, taken in Start, posIsOK and reCheckPos;
  /// eraseOldDropCases and recolorOldCases work from this set so that a move can be undone or
  /// released.
  /// </summary>
  [Header("cases dernière position stable")]
  public string unitCasePostionStable, unitCasePosAvantStable, unitCasePosApresStable, unitCasePosAvantGaStable, unitCasePosAvantDrStable;
  public bool IsLeftOrientedStable;
  [Header("jeu")]
  public int nombreDeCasesOcupees;
  public int nombreDeCasesHit;
  [Header("Limites des plateaux")]
  string limitBoundariesJ1;
  string limitBoundariesJ2;
  /// <summary>
  /// Set by OnLongPress and cleared on pointer up, so the release that ends a long press is not
  /// treated as a rotate click.
  /// </summary>
  public bool preventShortClick = false;
  /// <summary>
  /// While true, posIsOK and rotation do nothing, and checkOtherUnits does not re-test this unit.
  /// </summary>
  public bool isStartPosition = true;
  public bool isRotating = false;

  [Header("Long pause btn")]

	[SerializeField]
	[Tooltip("How long must pointer be down on this object to trigger a long press")]
	private float holdTime = 0.2f;

  /// <summary>
  /// This class only invokes the event; any behaviour comes from its listeners.
  /// </summary>
  public UnityEvent onLongPress = new UnityEvent();

  /// <summary>
  /// Derives local z from local y so that depth follows vertical position: z = (y - 5) / 10 -
  /// ecartZ. For example, y = 2 with ecartZ = 0 gives -0.3, and y = 8 gives 0.3.
  /// </summary>
  public void changeZonUnit(float ecartZ)
  {
    Vector2 actualPosition = transform.localPosition;
    transform.localPosition = new Vector3(actualPosition.x,actualPosition.y, ((actualPosition.y-5f)/10f)-ecartZ);
  }

  /// <summary>
  /// Each frame spent overlapping either boundary collider turns the unit red. Nothing here turns
  /// it back; reCheckPos sets it to white.
  /// </summary>
  void OnTriggerStay2D(Collider2D collision)
  {
    if (collision.name == limitBoundariesJ1 || collision.name == limitBoundariesJ2)
    {
      sousUnit.color = Color.red;
    }
  }

  /// <summary>
  /// Takes the initial hover cases and orientation as the first stable position. It then reads the
  /// boundary names from the first board singleton that exists, checking plateau, then oNetplateau,
  /// then netplateau.
  /// </summary>
  void Start()
  {
    unitCasePostionStable = unitCasePostion;
    unitCasePosAvantStable = unitCasePosAvant;
    unitCasePosApresStable = unitCasePosApres;
    unitCasePosAvantGaStable = unitCasePosAvantGa;
    unitCasePosAvantDrStable = unitCasePosAvantDr;
    IsLeftOrientedStable = isLeftOriented;

    if (plateau.Instance != null)
    {
    limitBoundariesJ1 = plateau.Instance.limitBoundaries_j1.name;
    limitBoundariesJ2 = plateau.Instance.limitBoundaries_j2.name;
    }
    else if (oNetplateau.Instance != null)
    {
    limitBoundariesJ1 = oNetplateau.Instance.limitBoundaries_j1.name;
    limitBoundariesJ2 = oNetplateau.Instance.limitBoundaries_j2.name;
    }
    else
    {
    limitBoundariesJ1 = netplateau.Instance.limitBoundaries_j1.name;
    limitBoundariesJ2 = netplateau.Instance.limitBoundaries_j2.name;
    }

    // Applies the depth rule once, with no extra offset.
    changeZonUnit(0f);
  }

  void Update()
  {
    // The highlight mirrors draggable on every frame.
    if (draggable == true)
    {
      sousUnitHL.SetActive(true);

    }
    else
    {
      sousUnitHL.SetActive(false);
    }

    if (IsDestroyed && markedDestroyed == false)
    {
      StartCoroutine(unitDestroyedSprite());
      markedDestroyed = true;
    }
  }

  IEnumerator unitDestroyedSprite()
	{
    yield return new WaitForSeconds (1f);

    this.GetComponent<SpriteRenderer>().sprite =  destroyed;
  }

  /// <summary>
  /// Commits the hover cases by marking each named case Occupied by this unit's name. The centre
  /// case also sets the rotation and the depths of the highlight and shadow. The hover set then
  /// becomes the stable set. Every non-empty case name must name an object with an abCase, because
  /// the lookups are not null-checked.
  /// </summary>
  public void posIsOK()
  {
    if (isStartPosition == false)
    {

            if ( ! string.IsNullOrEmpty(unitCasePostion))
            {
              GameObject caseZero = GameObject.Find(unitCasePostion);
              abCase casezero = caseZero.GetComponent<abCase>();
              casezero.Occupied = true;
              casezero.OccupiedBy = this.name;

              // couleur à la position "de base"
              checkOtherUnits();

              // Orientation maps to a mirror rotation and to the sign of the child depths:
              // left-oriented gives 180, -0.4 and -0.1, and right-oriented gives 0, 0.4 and 0.1.
              int yRotation = isLeftOriented ? 180 : 0;
              float sendZoneSHL = isLeftOriented ? (-0.4f): (0.4f);
              float sendZoneShadow = isLeftOriented ? (-0.1f): (0.1f);

              Vector2 unitSHLActualPosition = sousUnitHL.transform.localPosition;
              Vector2 unitShadowActualPosition = shadowHL.transform.localPosition;

              transform.eulerAngles = new Vector3(0,yRotation,0);
              sousUnitHL.transform.localPosition = new Vector3(unitSHLActualPosition.x,  unitSHLActualPosition.y, sendZoneSHL);
              shadowHL.transform.localPosition = new Vector3(unitShadowActualPosition.x,  unitShadowActualPosition.y, sendZoneShadow);
            }

            if ( ! string.IsNullOrEmpty(unitCasePosAvant))
            {
              GameObject caseZero = GameObject.Find(unitCasePosAvant);
              abCase casezero = caseZero.GetComponent<abCase>();
              casezero.Occupied = true;
              casezero.OccupiedBy = this.name;
            }

            if ( ! string.IsNullOrEmpty(unitCasePosApres))
            {
              GameObject caseZero = GameObject.Find(unitCasePosApres);
              abCase casezero = caseZero.GetComponent<abCase>();
              casezero.Occupied = true;
              casezero.OccupiedBy = this.name;
            }

            if ( ! string.IsNullOrEmpty(unitCasePosAvantGa))
            {
              GameObject caseZero = GameObject.Find(unitCasePosAvantGa);
              abCase casezero = caseZero.GetComponent<abCase>();
              casezero.Occupied = true;
              casezero.OccupiedBy = this.name;
            }

            if ( ! string.IsNullOrEmpty(unitCasePosAvantDr))
            {
              GameObject caseZero = GameObject.Find(unitCasePosAvantDr);
              abCase casezero = caseZero.GetComponent<abCase>();
              casezero.Occupied = true;
              casezero.OccupiedBy = this.name;
            }

            unitCasePostionStable = unitCasePostion;
            unitCasePosAvantStable = unitCasePosAvant;
            unitCasePosApresStable = unitCasePosApres;
            unitCasePosAvantGaStable = unitCasePosAvantGa;
            unitCasePosAvantDrStable = unitCasePosAvantDr;
            IsLeftOrientedStable = isLeftOriented;

            sharedData.Instance.gameManager.checkIfTileOccupied();


      // positioned becomes true only after 0.2 s, so during that window checkOtherUnits on other
      // units can still re-test this one.
      StartCoroutine(fuckit());

    }

  }

  IEnumerator fuckit()
  {

    yield return new WaitForSeconds (0.2f);

    positioned = true;
    isRotating = false;
  }

  /// <summary>
  /// Marks the unit as unplaced and re-tests the other misplaced units.
  /// </summary>
  public void posIsNotOK()
  {
    positioned = false;
    checkOtherUnits();
  }

  /// <summary>
  /// Frees each stable case only while its OccupiedBy still holds this unit's name, so a case
  /// already claimed by another unit is left alone; missing cases are skipped. With callPosOk set,
  /// it then commits the current hover cases through posIsOK.
  /// </summary>
  public void eraseOldDropCases(bool callPosOk)
  {

            GameObject caseZero = GameObject.Find(unitCasePostionStable);
            if (caseZero != null && caseZero.GetComponent<abCase>() != null) {
              abCase casezero = caseZero.GetComponent<abCase>();

              if (casezero.OccupiedBy == this.name)
              {
                casezero.Occupied = false;
                casezero.OccupiedBy = string.Empty;
              }
            }

            GameObject caseAvant = GameObject.Find(unitCasePosAvantStable);
            if (caseAvant != null && caseAvant.GetComponent<abCase>() != null) {
              abCase casezero = caseAvant.GetComponent<abCase>();

              if (casezero.OccupiedBy == this.name)
              {
                casezero.Occupied = false;
                casezero.OccupiedBy = string.Empty;
              }
            }

            GameObject casePosApres = GameObject.Find(unitCasePosApresStable);
            if (casePosApres != null && casePosApres.GetComponent<abCase>() != null) {
              abCase casezero = casePosApres.GetComponent<abCase>();

              if (casezero.OccupiedBy == this.name)
              {
                casezero.Occupied = false;
                casezero.OccupiedBy = string.Empty;
              }
            }

            GameObject caseAvantGa = GameObject.Find(unitCasePosAvantGaStable);
            if (caseAvantGa != null && caseAvantGa.GetComponent<abCase>() != null) {
              abCase casezero = caseAvantGa.GetComponent<abCase>();

              if (casezero.OccupiedBy == this.name)
              {
                casezero.Occupied = false;
                casezero.OccupiedBy = string.Empty;
              }
            }

            GameObject caseAvantDr = GameObject.Find(unitCasePosAvantDrStable);
            if (caseAvantDr != null && caseAvantDr.GetComponent<abCase>() != null) {
              abCase casezero = caseAvantDr.GetComponent<abCase>();

              if (casezero.OccupiedBy == this.name)
              {
                casezero.Occupied = false;
                casezero.OccupiedBy = string.Empty;
              }
            }

            sharedData.Instance.gameManager.checkIfTileOccupied();

    if (callPosOk)
    {
      posIsOK();
    }
  }

  /// <summary>
  /// Reclaims only the stable centre case; that case must exist because the lookup is not
  /// null-checked.
  /// </summary>
  public void recolorFirstCase()
  {
    GameObject caseZero = GameObject.Find(unitCasePostionStable);
    abCase casezero = caseZero.GetComponent<abCase>();
    casezero.Occupied = true;
    casezero.OccupiedBy = this.name;
  }

  /// <summary>
  /// Reclaims every stable case for this unit, reversing eraseOldDropCases. The centre case is
  /// required to exist, and the other four are optional.
  /// </summary>
  public void recolorOldCases()
  {
    GameObject caseZero = GameObject.Find(unitCasePostionStable);
    abCase casezero = caseZero.GetComponent<abCase>();
    casezero.Occupied = true;
    casezero.OccupiedBy = this.name;

    GameObject caseAvant = GameObject.Find(unitCasePosAvantStable);
    if (caseAvant != null && caseAvant.GetComponent<abCase>() != null) {
      abCase casezero2 = caseAvant.GetComponent<abCase>();
      casezero2.Occupied = true;
      casezero2.OccupiedBy = this.name;
    }

    GameObject casePosApres = GameObject.Find(unitCasePosApresStable);
    if (casePosApres != null && casePosApres.GetComponent<abCase>() != null) {
      abCase casezero3 = casePosApres.GetComponent<abCase>();
      casezero3.Occupied = true;
      casezero3.OccupiedBy = this.name;
    }

    GameObject caseAvantGa = GameObject.Find(unitCasePosAvantGaStable);
    if (caseAvantGa != null && caseAvantGa.GetComponent<abCase>() != null) {
      abCase casezero4 = caseAvantGa.GetComponent<abCase>();
      casezero4.Occupied = true;
      casezero4.OccupiedBy = this.name;
    }

    GameObject caseAvantDr = GameObject.Find(unitCasePosAvantDrStable);
    if (caseAvantDr != null && caseAvantDr.GetComponent<abCase>() != null) {
      abCase casezero5 = caseAvantDr.GetComponent<abCase>();
      casezero5.Occupied = true;
      casezero5.OccupiedBy = this.name;
    }
  }


  /// <summary>
  /// Schedules the long press holdTime seconds later (0.2 s by default), and only while the game
  /// state is Position (the placement phase).
  /// </summary>
  public void OnPointerDown(PointerEventData eventData)
  {
    if (sharedData.Instance.gameManager.gameState == gameStateEnum.Position)
    {
      Invoke("OnLongPress", this.holdTime);
    }
  }

	/// <summary>
	/// A release that follows no long press, on a unit already out of its start position, rotates
	/// it; any other release turns dragging off. preventShortClick is reset either way, so the next
	/// press starts fresh.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData)
	{
    if (sharedData.Instance.gameManager.gameState == gameStateEnum.Position)
    {
      CancelInvoke( "OnLongPress" );
      if (! preventShortClick && isStartPosition == false) //short click
      {
        getRotateButtonToggle();
      }
      else //long Pas pour pouvoir bouger
      {
        draggable = false;
      }
      preventShortClick = false;
    }
	}

	/// <summary>
	/// Called by name through Invoke from OnPointerDown once holdTime has passed.
	/// </summary>
	private void OnLongPress()
	{
    preventShortClick = true;

    onLongPress.Invoke();

	}


  /// <summary>
  /// Makes this unit draggable and disables the PolygonCollider2D of every listed unit that is not
  /// draggable. Each entry in gameUnitsList needs both an abUnits and a PolygonCollider2D
  /// component.
  /// </summary>
  public void activDrag()
  {

    draggable = true;

    isRotating = false;

    List<GameObject> myListOfUnits = sharedData.Instance.gameManager.gameUnitsList;
    foreach(GameObject unitH in myListOfUnits) {

      abUnits othersUnit = unitH.GetComponent<abUnits>();

      if (othersUnit.draggable == false) {

        PolygonCollider2D colliderOn = unitH.GetComponent<PolygonCollider2D>();
        colliderOn.enabled = false;
      }
    }
  }


/// <summary>
/// Mirrors the unit in place. The stable cases are freed first unless the unit is red, so a red
/// unit's old claims stay as they were. The orientation, child depths and rotation are then
/// flipped, and newStandCases decides the outcome 0.05 s later from the unit's colour.
/// </summary>
public void getRotateButtonToggle()
  {
    isRotating = true;

    if (isStartPosition == false)
    {

      if (sousUnit.color == Color.red)
      {

      }
      else
      {
        eraseOldDropCases(false);
      }

      positioned = false;


      Vector2 unitSHLActualPosition = sousUnitHL.transform.localPosition;
      Vector2 unitShadowActualPosition = shadowHL.transform.localPosition;


      if (isLeftOriented == true)
      {
        isLeftOriented = false;

        sousUnitHL.transform.localPosition = new Vector3(unitSHLActualPosition.x,  unitSHLActualPosition.y, 0.4f);
        shadowHL.transform.localPosition = new Vector3(unitShadowActualPosition.x,  unitShadowActualPosition.y, 0.1f);

        this.gameObject.SetActive(false);
        transform.eulerAngles = new Vector3(0,0,0);
      }
      else
      {

        isLeftOriented = true;

        sousUnitHL.transform.localPosition = new Vector3(unitSHLActualPosition.x,  unitSHLActualPosition.y, -0.4f);
        shadowHL.transform.localPosition = new Vector3(unitShadowActualPosition.x,  unitShadowActualPosition.y, -0.1f);

        this.gameObject.SetActive(false);
        transform.eulerAngles = new Vector3(0,180,0);

      }

      this.gameObject.SetActive(true);

      // A coroutine cannot start on an inactive object, so it has to come after SetActive(true).
      StartCoroutine(newStandCases());

    }
  }


  /// <summary>
  /// If the unit is red after the flip, it stays draggable, takes back its stable centre case and
  /// re-tests the others. Otherwise the flip is committed: the unit is dropped and posIsOK claims
  /// the new cases.
  /// </summary>
  IEnumerator newStandCases()
  {

    yield return new WaitForSeconds (0.05f);

    if (sousUnit.color == Color.red)
    {
      draggable = true;

      recolorFirstCase();

      //couleur à la position "de base"
      checkOtherUnits();
    }
    else
    {
      draggable = false;
      dropped = true;

      posIsOK();
    }
  }


  /// <summary>
  /// Looks up six units by fixed object names and calls reCheckPos on each one that has left its
  /// start position, is not positioned and is not this unit. Only VBL_1d may be missing from the
  /// scene; the other five lookups are used without a null check.
  /// </summary>
  public void checkOtherUnits()
  {

    GameObject PorteAvionA = GameObject.Find("VBL_1d");
    if (PorteAvionA != null) {
      abUnits PAA_Data = PorteAvionA.GetComponent<abUnits>();
      if(PAA_Data.isStartPosition == false && PAA_Data.positioned == false && this.name != "VBL_1d" ){
        reCheckPos(PAA_Data);
      }
    }

    GameObject PorteAvionB = GameObject.Find("VTB_1d");
    abUnits PAB_Data = PorteAvionB.GetComponent<abUnits>();
    if(PAB_Data.isStartPosition == false && PAB_Data.positioned == false && this.name != "VTB_1d" ){
      reCheckPos(PAB_Data);
    }

    GameObject UnitA = GameObject.Find("TANK_1d");
    abUnits DataA = UnitA.GetComponent<abUnits>();
    if(DataA.isStartPosition == false && DataA.positioned == false && this.name != "TANK_1d" ){
      reCheckPos(DataA);
    }

    GameObject UnitB = GameObject.Find("CANNON_1d");
    abUnits DataB = UnitB.GetComponent<abUnits>();
    if(DataB.isStartPosition == false && DataB.positioned == false && this.name != "CANNON_1d"){
      reCheckPos(DataB);
    }

    GameObject UnitC = GameObject.Find("TRUCK_1d");
    abUnits DataC = UnitC.GetComponent<abUnits>();
    if(DataC.isStartPosition == false && DataC.positioned == false && this.name != "TRUCK_1d" ){
      reCheckPos(DataC);
    }

    GameObject UnitAD = GameObject.Find("RL_1d");
    abUnits RL_Data = UnitAD.GetComponent<abUnits>();
    if(RL_Data.isStartPosition == false && RL_Data.positioned == false && this.name != "RL_1d" ){
      reCheckPos(RL_Data);
    }

  }

  /// <summary>
  /// Tests whether a misplaced unit's front, back, front-left and front-right hover cases are each
  /// free or already its own. If all pass, they are claimed for it, it turns white, it is dropped
  /// and no longer draggable, and its hover cases become stable. If any one is held by another
  /// unit, nothing is claimed and the unit stays red and draggable. For example, with the front
  /// case free and the back case held by TANK_1d, the flag ends false, so the front case is not
  /// claimed either. The centre case is neither tested nor claimed here.
  /// </summary>
  public void reCheckPos(abUnits data)
  {

      bool DoitFairePos = true;

      List<abCase> allBlueCases = new List<abCase>();

            if (data.unitCasePosAvant != null && data.unitCasePosAvant != string.Empty)
            {
              GameObject caseAvant = GameObject.Find(data.unitCasePosAvant);

                 abCase caseBefore = caseAvant.GetComponent<abCase>();

                 if (caseBefore.Occupied == false || caseBefore.OccupiedBy == data.name)
                 {
                   allBlueCases.Add(caseBefore);
                 }
                 else {
                   DoitFairePos = false;
                 }
            }

            if (data.unitCasePosApres != null && data.unitCasePosApres != string.Empty)
            {
              GameObject casePosApres = GameObject.Find(data.unitCasePosApres);
                 abCase casePositionApres = casePosApres.GetComponent<abCase>();

                 if (casePositionApres.Occupied == false || casePositionApres.OccupiedBy == data.name)
                 {
                   allBlueCases.Add(casePositionApres);
                 }
                 else {
                   DoitFairePos = false;
                 }
            }

            if (data.unitCasePosAvantGa != null && data.unitCasePosAvantGa != string.Empty)
            {
              GameObject caseAvantGa = GameObject.Find(data.unitCasePosAvantGa);

                 abCase avantGa = caseAvantGa.GetComponent<abCase>();
                 if (avantGa.Occupied == false || avantGa.OccupiedBy == data.name)
                 {
                   allBlueCases.Add(avantGa);
                 }
                 else {
                   DoitFairePos = false;
                 }
            }

            if (data.unitCasePosAvantDr != null && data.unitCasePosAvantDr != string.Empty)
            {
              GameObject caseAvantDr = GameObject.Find(data.unitCasePosAvantDr);
                 abCase avantDr = caseAvantDr.GetComponent<abCase>();
                 if (avantDr.Occupied == false || avantDr.OccupiedBy == data.name)
                 {
                   allBlueCases.Add(avantDr);
                 }
                 else {
                   DoitFairePos = false;
                 }
            }

            if (DoitFairePos == true)
            {
              foreach(abCase squareStand in allBlueCases) {

                squareStand.Occupied = true;
                squareStand.OccupiedBy = data.name;

              }

              data.draggable = false;
              data.dropped = true;

              data.sousUnit.color = Color.white;

              data.unitCasePostionStable = data.unitCasePostion;
              data.unitCasePosAvantStable = data.unitCasePosAvant;
              data.unitCasePosApresStable = data.unitCasePosApres;
              data.unitCasePosAvantGaStable = data.unitCasePosAvantGa;
              data.unitCasePosAvantDrStable = data.unitCasePosAvantDr;
              data.IsLeftOrientedStable = data.isLeftOriented;

              // Only the shadow depth is adjusted, and only for left orientation; rotation and
              // highlight depth are not touched here.
              if (data.isLeftOriented == true)
              {
                Vector2 unitShadowActualPosition = data.shadowHL.transform.localPosition;
                data.shadowHL.transform.localPosition = new Vector3(unitShadowActualPosition.x,  unitShadowActualPosition.y, -0.1f);
              }

              sharedData.Instance.gameManager.checkIfTileOccupied();

            }
            else
            {
            data.draggable = true;
            data.sousUnit.color = Color.red;
            }


  }


}
