using UnityEngine;

// Allows timeline to have no effect on the particle system
// Script is intentionally blank
public class FlameParticalFlag: MonoBehaviour
{
    
}
