/*
 * Plays looping battle effects on the home screen. Every 2 seconds, after a 1-second delay, a
 * random firing effect is shown: index 1 animates the cannon and any other index animates the
 * tank, and the effect is hidden 4 seconds later. Every 3.5 seconds, after a 2-second delay, the
 * single land explosion moves to a random mine and hides after 2 seconds.
 */
using UnityEngine;
using System.Collections;

public class animtankhome : MonoBehaviour
{
    [SerializeField]
    private GameObject[] explosionFire;
    [SerializeField]
    private GameObject explosionLand;
    [SerializeField]
    private GameObject[] LandMines;

    private GameObject activeFire;
    private GameObject activeExplose;

    [SerializeField]
    private GameObject canonGO;
    [SerializeField]
    private GameObject tankGO;

    private Animator c_Animator;
    private Animator t_Animator;

    void Start()
    {
        c_Animator = canonGO.GetComponent<Animator>();
        t_Animator = tankGO.GetComponent<Animator>();
        InvokeRepeating("fireShell", 1, 2f);
        InvokeRepeating("explosionSpam", 2, 3.5f);
    }

    void fireShell()
    {
        int fireIndex = Random.Range(0, explosionFire.Length);
        GameObject fire = explosionFire[fireIndex];
        // A fire effect that is still active is skipped, so it never restarts before its 4-second
        // reset.
        if (!fire.activeSelf)
        {
            activeFire = fire;
            if (fireIndex == 1)
            {
                SpamShellFirCanon();
            }
            else
            {
                SpamShellFire();
            }
        }
    }

    void SpamShellFire()
    {
        t_Animator.enabled = true;
        t_Animator.Play(0);
        activeFire.SetActive(true);
        StartCoroutine(reset(activeFire));
    }

    void SpamShellFirCanon()
    {
        c_Animator.enabled = true;
        c_Animator.Play(0);
        activeFire.SetActive(true);
        StartCoroutine(reset(activeFire));
    }

    IEnumerator reset(GameObject fire)
    {
        yield return new WaitForSeconds(4);
        fire.SetActive(false);
    }

    void explosionSpam()
    {
        GameObject target = LandMines[Random.Range(0, LandMines.Length)];
        Vector3 lm = target.transform.position;
        // z is forced to 0. The 2-second hide finishes before the next move 3.5 seconds later.
        explosionLand.transform.position = new Vector3(lm.x, lm.y, 0);
        explosionLand.SetActive(true);
        StartCoroutine(resetExplose(explosionLand));
    }

    IEnumerator resetExplose(GameObject explose)
    {
        yield return new WaitForSeconds(2);
        explose.SetActive(false);
    }
}
