/*
 * Kills a Player-tagged character that enters this trigger, but only on the client that owns it.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour {


	void Start () {
	
	}

    void OnTriggerEnter(Collider c)
    {
        if(c.transform.tag == "Player" && c.gameObject.GetComponent<Player>().photonView.isMine)
        {
            c.gameObject.GetComponent<Player>().Die(PhotonNetwork.player);
        }
    }
}
