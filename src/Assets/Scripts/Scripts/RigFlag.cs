/*
 * Empty marker component, found with GetComponentInChildren to locate a rig object.
 */
using UnityEngine;

public class RigFlag : MonoBehaviour
{
    
}
