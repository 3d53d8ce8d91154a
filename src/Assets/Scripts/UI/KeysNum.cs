/*
 * Registers itself as the static instance in Awake, replacing any earlier one.
 */
using UnityEngine;

public class KeysNum : MonoBehaviour
{
    public static KeysNum instance;

    void Awake()
    {
        instance = this;
    }
}
