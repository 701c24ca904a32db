/*
 * Destroys its object over the network once the set number of seconds has passed. The V RPC
 * locally destroys the object of a given view ID.
 */
using UnityEngine;
using System.Collections;

public class DestroyOverTime : Photon.MonoBehaviour {

    public float seconds;

	void Start () {
        StartCoroutine(DestroyAfterSeconds());
	}

    IEnumerator DestroyAfterSeconds()
    {
        yield return new WaitForSeconds(seconds);
        PhotonNetwork.Destroy(gameObject);
    }

    [PunRPC]
    void V(int v)
    {
        GameObject f = PhotonView.Find(v).GetComponent<PhotonView>().gameObject;
        Object.Destroy(f);
    }
}
