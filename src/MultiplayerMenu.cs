using System;
using UnityEngine;


/// <summary>
/// Holds panel flags and objects for the multiplayer menu. Only scene loading, the free-Souls ad
/// and the two navigation sounds act on them here.
/// </summary>
[Serializable]
public class MultiplayerMenu : MonoBehaviour
{
	public AudioClip sound;
	
	public bool mainScreen;
	
	public bool freeScreen;
	
	public bool storeScreen;
	
	public bool arenaScreen;
	
	public bool customScreen;
	
	public bool powerScreen;
	
	public bool characterScreen;
	
	public GameObject msGO;
	
	public GameObject fsGO;
	
	public GameObject stsGO;
	
	public GameObject asGO;
	
	public GameObject cusGO;
	
	public GameObject psGO;
	
	public GameObject chsGO;
	
	public GameObject[] _MS;
	
	public GameObject[] _FS;
	
	public GameObject[] _STS;
	
	public GameObject[] _AS;
	
	public GameObject[] _CUS;
	
	public GameObject[] _PS;
	
	public GameObject[] _CHS;
	
	public AudioSource audioSource;
	
	public AudioClip forwardNoise;
	
	public AudioClip backNoise;
	
	public AudioClip moneysound;
	
	/// <summary>
	/// Starts with mainScreen set, as the main menu does.
	/// </summary>
	public MultiplayerMenu()
	{
		mainScreen = true;
	}
	
	public virtual void GoToMainMenu()
	{
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// Loads the arena's scene, named as in Properties; its RoomManager joins a room.
	/// </summary>
	public virtual void GoToArena(string arena)
	{
		Application.LoadLevel(arena);
	}
	
	/// <summary>
	/// Requests a rewarded video; Init's handlers show it and pay the granted Souls.
	/// </summary>
	public virtual void FreeSouls()
	{
		AdColony.Ads.RequestInterstitialAd(Properties.SoulsV4VC, new AdColony.AdOptions());
	}
	
	/// <summary>
	/// Saves the chosen character's name, as Properties spells it, under "Character", where
	/// spawning, experience and equipping read it.
	/// </summary>
	public virtual void ChooseCharacter(string character)
	{
		ZPlayerPrefs.SetString("Character", character);
	}
	
	/// <summary>
	/// Plays forwardNoise with no state check, so it can be wired to any button; a null audioSource
	/// throws.
	/// </summary>
	public virtual void FowardSound()
	{
		audioSource.PlayOneShot(forwardNoise);
	}
	
	public virtual void BackSound()
	{
		audioSource.PlayOneShot(backNoise);
	}
	
}
