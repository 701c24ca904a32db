/*
 * Shows the deathmatch timer: "Waiting..." while alone, "Waiting." until the master sets ST, and
 * after that the time left since the room's start stamp.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDeathMatch : UIBase
{
    public Text RoundTimer;

    private void Update()
    {
        if(PhotonNetwork.playerList.Length == 1)
        {
            RoundTimer.text = "Waiting...";
        }
        else
        {
            double timePassed = Time.timeSinceLevelLoad;

            // With no room the label keeps its previous text. The timeSinceLevelLoad value is
            // overwritten before it is ever shown.
            if (PhotonNetwork.room != null)
            {
                if (PhotonNetwork.room.customProperties.ContainsKey("ST"))
                {
                    timePassed = PhotonNetwork.time - (double)PhotonNetwork.room.customProperties["ST"];
                    RoundTimer.text = GetTimeLeftString(timePassed);
                }
                else
                {
                    RoundTimer.text = "Waiting.";
                }
            }
        }


    }
}
