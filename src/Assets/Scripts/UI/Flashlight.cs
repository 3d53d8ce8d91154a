/*
 * Registers itself as the static instance in Awake, replacing any earlier one.
 */
using UnityEngine;

public class Flashlight : MonoBehaviour
{
    public static Flashlight instance;

    void Awake()
    {
        instance = this;
    }
}
