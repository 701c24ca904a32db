/*
 * Deathmatch mode: the master stamps the round start in the room's "ST" property, and the round
 * ends 240 seconds of network time after it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMDeathMatch : GMBASE
{
    public const float TotalRoundTime = 240;    // In seconds

    public override void OnSetup()
    {
		if(PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length != 1)
        {
            SetRoundStartTime();
        }
    }

    public override bool IsRoundFinished()
    {
        double timePassed = 0;

        if(PhotonNetwork.room != null && PhotonNetwork.room.customProperties.ContainsKey("ST"))
        {
            // Without ST the elapsed time stays 0, so the round never counts as finished.
            timePassed = PhotonNetwork.time - (double)PhotonNetwork.room.customProperties["ST"];
        }

        return  (timePassed >= TotalRoundTime);
    }
}
