/*
 * Keeps the first instance as a static handle and lets callers show or hide this GameObject.
 */
using UnityEngine;

public class HandMirrorController : MonoBehaviour
{
    public static HandMirrorController instance;
    void Awake()
    {
           
        if(instance == null)
        {
            instance = this;
        }
    }
    
    public void setActive()
    {
        gameObject.SetActive(true);
    }
    
    public void setNotActive()
    {
        gameObject.SetActive(false);
    }

}
