/*
 * Each frame, while the spotlight is active and enabled, copies its color into the material's
 * emission color so the fixture glows in the light's current color.
 */
using UnityEngine;

public class CeilingLight : MonoBehaviour
{
    [SerializeField] private Material material;
    [SerializeField] private Light spotLight;
    
    private void Update()
    {
        if (spotLight == null)
        {
            return;
        }
        else
        {
            if (spotLight.isActiveAndEnabled)
            {
                material.SetColor("_EmissionColor", spotLight.color);
            }
        }
    }
}
