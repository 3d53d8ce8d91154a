using UnityEngine;

/// <summary>
/// Empty marker component; its presence on an object is all it carries.
/// </summary>
public class EnergyExpoPartFlag : MonoBehaviour
{
    /*
     * This removes the Script that destroys the timeline assets that are instantiated into a scene
     */
}
