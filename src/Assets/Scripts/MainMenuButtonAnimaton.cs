/*
 * Swaps a menu label between two Inspector colours: LightenText applies normalColor and DarkenText
 * applies hoverColor.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuButtonAnimaton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private Color hoverColor;
    [SerializeField] private Color normalColor;

    public void LightenText()
    {
        text.color = normalColor;
    }

    public void DarkenText()
    {
        text.color = hoverColor;
    }
}
