using UnityEngine;

// Allows a SerializeField to be read only in the inspector
public class ReadOnlyAttribute : PropertyAttribute
{
    
}
