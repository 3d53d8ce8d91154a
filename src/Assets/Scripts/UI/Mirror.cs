/*
 * Registers itself as the static instance in Awake, replacing any earlier one.
 */
using UnityEngine;

public class Mirror : MonoBehaviour
{

    public static Mirror instance;

    void Awake()
    {
        instance = this;
    }
}
