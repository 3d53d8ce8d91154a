/*
 * Shows or hides the how-to-play canvas by toggling its Canvas component; the GameObject stays
 * active.
 */
using UnityEngine;

public class MainMenuButtons : MonoBehaviour
{
    [SerializeField] private Canvas canvas;
    
    public void ActivateHowToPlay()
    {
        canvas.enabled = true;
    }

    public void UnActiveHowToPlay()
    {
        canvas.enabled = false;
    }
}
