/*
 * Activates tvTrigger when any collider enters this trigger, whatever it is.
 */
using UnityEngine;

public class Trigger : MonoBehaviour {

	public GameObject tvTrigger;

	void OnTriggerEnter (Collider player)
	{
		tvTrigger.SetActive(true);
	}
}
