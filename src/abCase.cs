/*
 * Turns each board square into a trigger that scores the unit hovering over it during placement
 * and forwards attack clicks to the game manager. When a unit comes within 0.5 of a square's
 * centre, the square picks a placement routine by how many squares the unit covers. That routine
 * writes the covered square names into the unit and colours its highlight sprite white (fits) or
 * red (blocked or off the board). abUnitDrag later reads that colour to accept or reject the drop.
 * For the second player the square also hands the unit straight to SimuOnDrop.
 */
using UnityEngine;
using UnityEngine.Assertions;


public class abCase : MonoBehaviour
{
    [Header("Attaque des cases")]
    public Sprite caseBlastMark;
    public bool isTarget;

    [Header("Infos case")]
    public int ROW;
    public int COL;
    /// <summary>
    /// A square is free for a unit when it is not occupied, or when OccupiedBy matches that unit's
    /// object name, so a unit can be moved over its own squares.
    /// </summary>
    public bool Occupied;
    public string OccupiedBy;
    public bool Attacked;
    /// <summary>
    /// When set, OnTriggerStay2D ignores non-rotating units, so this square only reacts on trigger
    /// entry.
    /// </summary>
    public bool standCase;
    public bool joueur2;

    /// <summary>
    /// Upper bound for ROW and COL in the neighbour checks. Start replaces this default with the
    /// game manager's nbrCases.
    /// </summary>
    public int nombreDeCases = 9;

    /// <summary>
    /// Name prefixes for neighbour lookups. setPlateauInfo switches them for the second player's
    /// board.
    /// </summary>
    private string Colm = "C";
    private string Rowm = "R";

    /// <summary>
    /// Highlight renderer of the unit last scored here. Its colour is the accept/reject signal that
    /// SimuOnDrop compares with red.
    /// </summary>
    private SpriteRenderer sousUnit;

    private abUnitDrag ortho;

    void Start()
    {
        nombreDeCases = sharedData.Instance.gameManager.nbrCases;
        Occupied = false;
        OccupiedBy = null;
        Attacked = false;
    }

    /// <summary>
    /// Attaquer une case.
    /// </summary>
    public void mouseDownAction()
    {
        // Attacks go through only while playing, once movingCamIncremt is above 12, and while no
        // other attack is being processed.
        if (sharedData.Instance.gameManager.gameState == gameStateEnum.Playing && sharedData.Instance.gameManager.movingCamIncremt > 12)
        {
            if (!sharedData.Instance.gameManager.treatingAttack)
            {
                sharedData.Instance.gameManager.AttackCase(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Only the second player's squares change prefixes and cache the unit's abUnitDrag. For other
    /// squares ortho stays unset.
    /// </summary>
    private void setPlateauInfo(GameObject aUnit)
    {
        if (joueur2 == true)
        {
            Colm = "Q";
            Rowm = "K";
            ortho = aUnit.GetComponent<abUnitDrag>();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Entry handles only units that are rotating. Non-rotating units are handled every frame
        // in OnTriggerStay2D.
        if ((collision.gameObject.GetComponent<abUnits>() != null) && (collision.gameObject.GetComponent<abUnits>().isRotating ==true))
        {
            GameObject GO = collision.gameObject;
            abUnits data = GO.GetComponent<abUnits>();

            Vector2 v1 = GO.transform.position;
            Vector2 v2 = transform.position;
            float dist = Vector2.Distance(v1, v2);          

            if (data != null)
            {          


                sousUnit = data.sousUnitHL.GetComponent<SpriteRenderer>();             
                // The unit counts as over this square within 0.5 world units of its centre. A
                // nearby square held by another unit only turns the highlight red while the unit
                // has not been dropped.
                if ((dist <= 0.5) && ((!Occupied) || (OccupiedBy == GO.name)))
                {
                    setPlateauInfo(GO);


                    // At most one branch matches. Any other footprint size runs no placement and
                    // leaves the highlight colour unchanged.
                    if (data.nombreDeCasesOcupees == 3) place3CUnit(data, GO.name);
                    if (data.nombreDeCasesOcupees == 1) place1CUnit(data);
                    if (data.nombreDeCasesOcupees == 2) place2CUnit(data, GO.name);
                    if (data.nombreDeCasesOcupees == 5) place5CUnit(data, GO.name);
                    if (joueur2)
                    {
                        // On the second player's board the drop happens right away, without a
                        // pointer release.
                        ortho.SimuOnDrop(GO);
                    }
                }
                else if ((dist <= 0.5) && (Occupied) && (!data.dropped)) sousUnit.color = Color.red;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!standCase && (collision.gameObject.GetComponent<abUnits>() != null) && (collision.gameObject.GetComponent<abUnits>().isRotating ==false))
        {
            GameObject GO = collision.gameObject;
            Vector2 v1 = GO.transform.position;
            Vector2 v2 = transform.position;
            float dist = Vector2.Distance(v1, v2);

            abUnits data = GO.GetComponent<abUnits>();
            if (data != null)
            {
                sousUnit = data.sousUnitHL.GetComponent<SpriteRenderer>();
                if ((dist <= 0.5) && ((!Occupied) || (OccupiedBy == GO.name)))
                {
                    setPlateauInfo(GO);


                    if (data.nombreDeCasesOcupees == 3) place3CUnit(data, GO.name);
                    if (data.nombreDeCasesOcupees == 1) place1CUnit(data);
                    if (data.nombreDeCasesOcupees == 2) place2CUnit(data, GO.name);
                    if (data.nombreDeCasesOcupees == 5) place5CUnit(data, GO.name);
                    if (joueur2)
                    {
                        ortho.SimuOnDrop(GO);
                    }
                }
                else if ((dist <= 0.5) && (Occupied) && (!data.dropped)) sousUnit.color = Color.red;
            }
        }
    }

    private void place1CUnit(abUnits data)
    {
        // A single-square unit needs no neighbour lookup. It is marked white here, and red only
        // comes from the caller's occupied branch.
        if (!Occupied || OccupiedBy == data.name) sousUnit.color = Color.white;
        data.unitCasePostion = transform.name;
    }

    private void place2CUnit(abUnits data, string aUnitName)
    {
        data.unitCasePostion = transform.name;
        string nextCase = string.Empty;

        // A two-square unit extends to the next column, or to the next row when left-oriented.
        // With nombreDeCases 9 and COL 9, COL + 1 = 10 is out of range, so nextCase stays empty.
        if (!data.isLeftOriented)
        {
            if ((COL + 1 <= nombreDeCases) && (ROW > 0)) nextCase = Rowm + ROW + Colm + (COL + 1);
        }
        else
        {
            if ((ROW + 1 <= nombreDeCases) && (COL > 0)) nextCase = Rowm + (ROW + 1) + Colm + COL;
        }

        // An empty neighbour means the unit would leave the board. The stored second square is
        // cleared and the drop will be rejected.
        if (nextCase == string.Empty)
        {
            data.unitCasePosApres = string.Empty;
            sousUnit.color = Color.red;
        }
        else
        {
            GameObject go = GameObject.Find(nextCase);
            abCase gocase = go.GetComponent<abCase>();

            // The neighbour name is stored even when that square is blocked, so the unit always
            // reflects where it was last hovered.
            data.unitCasePosApres = nextCase;

            if ((!gocase.Occupied) || (gocase.OccupiedBy == aUnitName))
            {
                sousUnit.color = Color.white;
            }
            else
            {
                sousUnit.color = Color.red;
            }
        }
    }

    private void place3CUnit(abUnits data, string aUnitName)
    {
        data.unitCasePostion = transform.name;
        string caseAvant = string.Empty;
        string caseApres = string.Empty;

        // A three-square unit is centred here, with one square before and one after along its
        // axis. COL 1 fails COL - 1 > 0, so a horizontal unit cannot be centred on the first
        // column.
        if (!data.isLeftOriented)
        {
            if (COL - 1 > 0)
                caseAvant = Rowm + ROW + Colm + (COL - 1);
            if ((COL + 1 <= nombreDeCases) && (ROW > 0))
                caseApres = Rowm + ROW + Colm + (COL + 1);
        }
        else
        {
            if (ROW - 1 > 0)
                caseAvant = Rowm + (ROW - 1) + Colm + COL;
            if ((ROW + 1 <= nombreDeCases) && (COL > 0))
                caseApres = Rowm + (ROW + 1) + Colm + COL;
        }

        // Both ends must be on the board. Otherwise both stored names are cleared and the
        // highlight turns red.
        if ((caseAvant == string.Empty) || (caseApres == string.Empty))
        {
            data.unitCasePosAvant = string.Empty;
            data.unitCasePosApres = string.Empty;
            sousUnit.color = Color.red;
        }
        else
        {
            GameObject go1 = GameObject.Find(caseAvant);
            GameObject go3 = GameObject.Find(caseApres);
            abCase gocase1 = go1.GetComponent<abCase>();
            abCase gocase3 = go3.GetComponent<abCase>();

            data.unitCasePosAvant = caseAvant;
            data.unitCasePosApres = caseApres;
            if ((!gocase1.Occupied || (gocase1.OccupiedBy == aUnitName))
                && (!gocase3.Occupied || (gocase3.OccupiedBy == aUnitName)))
            {
                sousUnit.color = Color.white;
            }
            else
            {
                sousUnit.color = Color.red;
            }
        }
    }

    private void place5CUnit(abUnits data, string aUnitName)
    {
        data.unitCasePostion = transform.name;
        string caseAvant = string.Empty;
        string caseApres = string.Empty;
        string caseAvantGa = string.Empty;
        string caseAvantDr = string.Empty;

        // The five-square shape is this square, the squares before and after along the axis, and
        // two more beside the "before" square. Horizontally those are (ROW+1, COL-1) and (ROW-1,
        // COL-1). Left-oriented they are (ROW-1, COL-1) and (ROW-1, COL+1). At ROW 1 horizontal,
        // ROW - 1 > 0 fails, so the shape is rejected.
        if (!data.isLeftOriented)
        {
            if (COL - 1 > 0)
                caseAvant = Rowm + ROW + Colm + (COL - 1);
            if ((COL + 1 <= nombreDeCases) && (ROW > 0))
                caseApres = Rowm + ROW + Colm + (COL + 1);
            if ((ROW + 1 <= nombreDeCases) && (ROW > 0) && (COL - 1 > 0))
                caseAvantGa = Rowm + (ROW + 1) + Colm + (COL - 1);
            if ((ROW - 1 > 0) && ((COL - 1) > 0))
                caseAvantDr = Rowm + (ROW - 1) + Colm + (COL - 1);
        }
        else
        {
            if (ROW - 1 > 0)
                caseAvant = Rowm + (ROW - 1) + Colm + COL;
            if ((ROW + 1 <= nombreDeCases) && (COL > 0))
                caseApres = Rowm + (ROW + 1) + Colm + COL;
            if ((COL - 1 > 0) && (ROW - 1 > 0))
                caseAvantGa = Rowm + (ROW - 1) + Colm + (COL - 1);
            if ((COL + 1 <= nombreDeCases) && (ROW - 1 > 0))
                caseAvantDr = Rowm + (ROW - 1) + Colm + (COL + 1);
        }

        // All four extra squares must exist. If any one is off the board, every stored extra
        // square is cleared together.
        if ((caseAvant == string.Empty) || (caseApres == string.Empty) || (caseAvantGa == string.Empty) || (caseAvantDr == string.Empty))
        {
            data.unitCasePosAvant = string.Empty;
            data.unitCasePosApres = string.Empty;
            data.unitCasePosAvantGa = string.Empty;
            data.unitCasePosAvantDr = string.Empty;
            sousUnit.color = Color.red;
        }
        else
        {
            GameObject go1 = GameObject.Find(caseAvant);
            GameObject go2 = GameObject.Find(caseAvantGa);
            GameObject go3 = GameObject.Find(caseAvantDr);
            GameObject go4 = GameObject.Find(caseApres);
            abCase gocase1 = go1.GetComponent<abCase>();
            abCase gocase4 = go4.GetComponent<abCase>();
            abCase gocase2 = go2.GetComponent<abCase>();
            abCase gocase3 = go3.GetComponent<abCase>();
            data.unitCasePosAvant = caseAvant;
            data.unitCasePosAvantGa = caseAvantGa;
            data.unitCasePosAvantDr = caseAvantDr;
            data.unitCasePosApres = caseApres;
            // White only when all four extra squares are free or already held by this same unit. A
            // single foreign square makes the whole shape red.
            if ((!gocase1.Occupied || (gocase1.OccupiedBy == aUnitName)) 
                && (!gocase4.Occupied || (gocase4.OccupiedBy == aUnitName)) 
                && (!gocase2.Occupied || (gocase2.OccupiedBy == aUnitName)) 
                && (!gocase3.Occupied || (gocase3.OccupiedBy == aUnitName)))
            {
                sousUnit.color = Color.white;
            }
            else
            {
                sousUnit.color = Color.red;
            }
        }
    }
}
