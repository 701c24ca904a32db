using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Boo.Lang;


/// <summary>
/// Splash scene that waits six seconds, then loads the MultiMenu scene.
/// </summary>
[Serializable]
public class IntroWolf : MonoBehaviour
{
	public IntroWolf()
	{
	}
	
	/// <summary>
	/// Start runs as a coroutine because it returns IEnumerator, so the wait does not block the
	/// frame.
	/// </summary>
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds((float)6);
		Application.LoadLevel("MultiMenu");
	}
	
	public virtual void Main()
	{
	}
	
}
