/*
 * When the scene starts, logs three lines per row, pairing each row number with that row times 3,
 * 5 and 7.
 */
using UnityEngine;

public class testchoixcase : MonoBehaviour {

    public int nbrCases=9;

	public testchoixcase () {
	    
	}
	
   void Start () 
    {
        int i = 1 ;
        // With nbrCases at 9, rows run from 1 to 9, so the last pass prints cases 27, 45 and 63.
        for(int j=0 ; j<nbrCases ; j++)
        {
            print("Ligne: " + i + " |Case n°: " + 3*i + " |Case nom: R" + i + "C" +3*i  );
        print("Ligne: " + i + " |Case n°: " + 5*i + " |Case nom: R" + i + "C" +5*i  );
        print("Ligne: " + i + " |Case n°: " + 7*i + " |Case nom: R" + i + "C" +7*i  );
        i++;
        }
               
        
    }
}
