using UnityEngine;

public class FirstMannequin : MonoBehaviour
{
    public static FirstMannequin instance;

    public Flag manFlag;
    // Start is called before the first frame update
    void Start()
    {
        // The last FirstMannequin to run Start becomes the static instance. Before any Start, it
        // stays null.
        instance = this;
        manFlag = GetComponentInChildren<Flag>();
        
    }
    
}
