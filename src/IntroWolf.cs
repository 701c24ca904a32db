/*
 * Waits six seconds after the object starts, then loads the MultiMenu scene.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


[Serializable]
public class IntroWolf : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(6);
		Application.LoadLevel("MultiMenu");
	}
	
}
