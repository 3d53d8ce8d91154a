/*
 * Registers itself as the static instance in Awake, replacing any earlier one.
 */
using UnityEngine;

public class UV : MonoBehaviour
{

    public static UV instance;
    void Awake()
    {
        instance = this;
    }

}
