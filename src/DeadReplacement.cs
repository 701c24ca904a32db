/*
 * Stands in for a dead character. The owning client plays the death animation on all clients,
 * shows its camera, and after a delay respawns a character and destroys this object over the
 * network. Other clients smooth its position and rotation toward the values the owner streams.
 */
using UnityEngine;
using System.Collections;

public class DeadReplacement : Photon.MonoBehaviour
{
    public float seconds;
    public GameObject cam;
    RoomManager rm;
    public Animator anim;

    private Vector3 realPosition = Vector3.zero;
    private Quaternion realRotation = Quaternion.identity;

    void Start()
    {
        if (photonView.isMine)
        {
            rm = FindObjectOfType<RoomManager>();
            StartCoroutine(RespawnAfterSeconds());
            anim.SetBool("Walking", false);
            anim.SetBool("Idle", false);
            photonView.RPC("PlayTriggerAnimation", PhotonTargets.AllBuffered);
        }
    }

    void FixedUpdate()
    {
        if (!photonView.isMine)
        {
            // Moving 10% of the remaining gap each fixed step eases toward the latest received
            // pose.
            transform.position = Vector3.Lerp(transform.position, this.realPosition, 0.1f);
            transform.rotation = Quaternion.Lerp(transform.rotation, this.realRotation, 0.1f);
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);

        }
        else
        {
            // Reads must follow the write order above: position first, then rotation.
            this.realPosition = (Vector3)stream.ReceiveNext();
            this.realRotation = (Quaternion)stream.ReceiveNext();
        }
    }

    IEnumerator RespawnAfterSeconds()
    {
        if(photonView.isMine)
        {
            cam.SetActive(true);
            yield return new WaitForSeconds(seconds);
            rm.SpawnCharacters(2);
        }
        PhotonNetwork.Destroy(gameObject);
    }

    [PunRPC]
    public void PlayTriggerAnimation()
    {
        anim.SetTrigger("Dead");
    }
}
