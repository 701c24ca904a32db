/*
 * Base for game modes. Subclasses supply setup and the finish test, and Update ends the round
 * once, with only the master client sending EndGame.
 */
using System.Collections;
using UnityEngine;

public abstract class GMBASE : Photon.MonoBehaviour {

    public static bool ended = false;

    private void Update()
    {
        if (IsRoundFinished() && PhotonNetwork.playerList.Length != 1 && !ended)
        {
            // The static flag is shared by every mode instance and set on every client.
            // SetRoundStartTime or ClearEnd resets it.
            ended = true;
            if (PhotonNetwork.isMasterClient)
            {
                SendMessageUpwards("EndGame");
            }
        }
    }

    protected void SetRoundStartTime()
    {
        ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
        props.Add("ST", PhotonNetwork.time);
        PhotonNetwork.room.SetCustomProperties(props);
        ended = false;
    }

    public void ClearEnd()
    {
        ended = false;
    }
    
    public abstract void OnSetup();

    public abstract bool IsRoundFinished();
}
