using UnityEngine;

public class UV : MonoBehaviour
{

    public static UV instance;
    // Start is called before the first frame update
    void Awake()
    {
        instance = this;
    }

}
