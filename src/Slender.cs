/*
 * Tints the Slender model with one of three materials picked from a saved preference. The owning
 * client reads the saved choice and sends a buffered RPC, so every client, including later
 * joiners, applies the same tint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Slender : Photon.MonoBehaviour {

    public SkinnedMeshRenderer MAT, RArm, LArm;
    public Material red, green, blue;
    public bool DeadPrefab;

    public void SendSavedColor()
    {
        if (photonView.isMine)
        {
            // An unknown or missing value matches no case, so no RPC is sent and the prefab keeps
            // its materials.
            switch (ZPlayerPrefs.GetString("Slender"))
            {
                case "Red":
                    photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 1);
                    break;
                case "Blue":
                    photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 2);
                    break;
                case "Green":
                    photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 3);
                    break;
            }
        }
    }

    IEnumerator X()
    {
        yield return new WaitForSeconds(1f);
        photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 1);
    }

    [PunRPC]
	void UpdateColor(int i)
    {
        if(i == 1)
        {
            MAT.material = red;
            // Dead prefabs tint only the body renderer; RArm and LArm are left untouched.
            if(!DeadPrefab)
            {
                RArm.material = red;
                LArm.material = red;
            }
        }
        if (i == 2)
        {
            MAT.material = blue;
            if (!DeadPrefab)
            {
                RArm.material = blue;
                LArm.material = blue;
            }
        }
        if (i == 3)
        {
            MAT.material = green;
            if (!DeadPrefab)
            {
                RArm.material = green;
                LArm.material = green;
            }
        }
    }
}
