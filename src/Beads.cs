/*
 * Shows bead objects on a networked character according to its level. Only the owning client reads
 * the selected character's level from ZPlayerPrefs and sends it in an RPC. Every client then runs
 * LoadBeads with that same level and activates the same beads.
 */
using UnityEngine;

public class Beads : Photon.MonoBehaviour {

    public GameObject Beads2;
    public GameObject Beads4;
    public GameObject Beads6;
    public GameObject Beads8;
    public GameObject Beads10;
    public GameObject Beads12;
    public GameObject Beads14;
    public GameObject Beads16;
    public GameObject Beads18;
    public GameObject Beads19;
    public GameObject Beads20;
    public GameObject Beads21;

	void Start()
    {
	    if (photonView.isMine)
        {
            // AllBuffered runs the call on the sender as well and keeps it buffered, so clients
            // that join later also receive it.
            photonView.RPC("LoadBeads", PhotonTargets.AllBuffered, ZPlayerPrefs.GetInt(ZPlayerPrefs.GetString("Character") + "Level"));
        }
	}

    [PunRPC]
    void LoadBeads(int level)
    {
        // Beads come in groups. Levels 2, 4 and 6 add Beads2, Beads4 and Beads6 in turn. Levels
        // 8/10/12 start over at Beads8, 14/16/18 at Beads14, and 19/20/21 at Beads19. For example,
        // level 10 turns on Beads8 and Beads10. Other levels, such as 9 or 22, hit default and
        // change nothing, and no case turns a bead off.
        switch (level)
        {
            case 2:
                Beads2.SetActive(true);
                break;
            case 4:
                Beads2.SetActive(true);
                Beads4.SetActive(true);
                break;
            case 6:
                Beads2.SetActive(true);
                Beads4.SetActive(true);
                Beads6.SetActive(true);
                break;
            case 8:
                Beads8.SetActive(true);
                break;
            case 10:
                Beads8.SetActive(true);
                Beads10.SetActive(true);
                break;
            case 12:
                Beads8.SetActive(true);
                Beads10.SetActive(true);
                Beads12.SetActive(true);
                break;
            case 14:
                Beads14.SetActive(true);
                break;
            case 16:
                Beads14.SetActive(true);
                Beads16.SetActive(true);
                break;
            case 18:
                Beads14.SetActive(true);
                Beads16.SetActive(true);
                Beads18.SetActive(true);
                break;
            case 19:
                Beads19.SetActive(true);
                break;
            case 20:
                Beads19.SetActive(true);
                Beads20.SetActive(true);
                break;
            case 21:
                Beads19.SetActive(true);
                Beads20.SetActive(true);
                Beads21.SetActive(true);
                break;
            default:

                break;

        }
    }
}
