/*
 * Keeps the newest instance as Instance and only activates its assigned box in Show; it has no
 * hide path of its own.
 */
using UnityEngine;

public class DialogRetour : MonoBehaviour
{

    public GameObject DialogBox;

    public static DialogRetour Instance { get; private set; }

    void Awake()
    {

        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(Instance.gameObject);
            Instance = this;
        }
    }




    // Use this for initialization
    void Start()
    {


    }

    public void Show()
    {
        DialogBox.SetActive(true);
    }
}
