/*
 * Each frame shows DollGame's remaining time as whole seconds in 00:SS form, padding single digits
 * with a zero. DestroyDollCanves blanks the text.
 */
using UnityEngine;
using UnityEngine.UIElements;
using TMPro;

public class DollTimer : MonoBehaviour
{
    public TextMeshProUGUI timerText;

    public static DollTimer instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
        // The cast truncates toward zero, so 9.7 shows as 00:09, and -0.5 shows as 00:00.
        int roundedTimer = (int)DollGame.instance.timer;
        timerText.text = roundedTimer.ToString();

        if(roundedTimer  < 10)
        {
            timerText.text = "00:0" + roundedTimer.ToString();
            return;
        }
        else
        {
            timerText.text = "00:" + roundedTimer.ToString();
        }
    }

    public void DestroyDollCanves()
    {
        timerText.text = string.Empty;
    }
}
