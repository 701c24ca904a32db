/*
 * Hides its object on the client that owns the view and shows it on others, rechecking at Start
 * and on each enable.
 */
using UnityEngine;

public class DontShow : MonoBehaviour {

    public PhotonView pv;

    void Start()
    {
        if(pv.isMine)
        {
            gameObject.SetActive(false);
        }else
        {
            gameObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        if (pv.isMine)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
