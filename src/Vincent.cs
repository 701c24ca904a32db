/*
 * Recolors Vincent's suit, arms and hat pieces, and plays his special, in which the body is
 * swapped for particles. Color works as for the other characters: the owner sends a buffered code
 * from the saved choice, and UpdateColor applies it everywhere. The VincentSpecial RPC runs the
 * hide-and-restore coroutine on each client that receives it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vincent : Photon.MonoBehaviour {

    public GameObject Particles;
    public GameObject[] body;
    public SkinnedMeshRenderer Suit, Larm, RArm;
    public MeshRenderer[] HatObjects;
    public Material Green, grey, red;
    public bool DeadPrefab;

    public void SendSavedColor()
    {
        if (photonView.isMine)
        {
            // Codes are Red 1, Black 2 and Green 3. Other or missing values send nothing.
            switch (ZPlayerPrefs.GetString("Vincent"))
            {
                case "Red":
                    photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 1);
                    break;
                case "Black":
                    photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 2);
                    break;
                case "Green":
                    photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 3);
                    break;
            }
        }
    }

    [PunRPC]
    void UpdateColor(int i)
    {
        if (i == 1)
        {
            Suit.material = red;
            if (!DeadPrefab)
            {
                Larm.material = red;
                RArm.material = red;
            }
            // Hat pieces are tinted even on dead prefabs; only the arms depend on DeadPrefab.
            foreach(MeshRenderer m in HatObjects)
            {
                m.material = red;
            }
        }
        // Code 2, saved as "Black", uses the grey material.
        if (i == 2)
        {
            Suit.material = grey;
            if (!DeadPrefab)
            {
                Larm.material = grey;
                RArm.material = grey;
            }
            foreach (MeshRenderer m in HatObjects)
            {
                m.material = grey;
            }
        }
        if (i == 3)
        {
            Suit.material = Green;
            if (!DeadPrefab)
            {
                Larm.material = Green;
                RArm.material = Green;
            }
            foreach (MeshRenderer m in HatObjects)
            {
                m.material = Green;
            }
        }
    }

    [PunRPC]
    void VincentSpecial()
    {
        // Each call starts its own coroutine, so calls neither cancel nor wait for one another.
        StartCoroutine(HideBodyBehindParticles());
    }
    
    /// <summary>
    /// The body is hidden after 2.2 s and particles show for 30 s before it is restored, about 32.2
    /// s in all. The owner's client then removes "Special" from its player's properties.
    /// </summary>
    IEnumerator HideBodyBehindParticles()
    {
        yield return new WaitForSeconds(2.2f);
        foreach(GameObject g in body)
        {
            g.SetActive(false);
        }
        Particles.SetActive(true);
        yield return new WaitForSeconds(30f);
        foreach (GameObject g in body)
        {
            g.SetActive(true);
        }
        Particles.SetActive(false);
        // Only the owner clears its own "Special" player property, so the property is cleared once
        // rather than by every client.
        if (photonView.isMine)
        {
            PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "Special", null } });
        }
    }
}
