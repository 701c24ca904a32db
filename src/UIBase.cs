/*
 * Formats the time left in a 240-second round as minutes:seconds. For example, 100 seconds passed
 * leaves 140, shown as 2:20.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    protected string GetTimeLeftString(double timePassed)
    {
        double timeLeft = GMDeathMatch.TotalRoundTime - timePassed;

        int minutes = Mathf.FloorToInt((float)(timeLeft) / 60.0f);
        int seconds = Mathf.FloorToInt((float)(timeLeft)) % 60;

        return minutes.ToString() + ":" + seconds.ToString("00");
    }
}
