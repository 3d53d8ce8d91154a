using UnityEngine;

public class Flashlight : MonoBehaviour
{
    public static Flashlight instance;

    void Start()
    {
        instance = this;
    }
}
