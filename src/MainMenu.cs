/*
 * Drives a one-scene menu as a chain of panels: main, extra, character list, then one detail panel
 * per character. Eleven boolean flags record the current panel. Every method except
 * GoToMultiplayerMenu checks the flag of the panel it may be called from, swaps panel objects on
 * or off, plays a clip, and rewrites all eleven flags with exactly one true. Calls made from any
 * other panel do nothing, and only GoToMultiplayerMenu leaves the scene.
 */
using System;
using UnityEngine;


[Serializable]
public partial class MainMenu : MonoBehaviour
{
	public AudioClip sound;
	
	/// <summary>
	/// One flag per panel; each method that changes them leaves exactly one true, and the guards
	/// read them.
	/// </summary>
	public bool mainScreen;
	
	public bool extraScreen;
	
	public bool characterScreen;
	
	public bool slenderScreen;
	
	public bool jeffScreen;
	
	public bool vincentScreen;
	
	public bool sonixScreen;
	
	public bool knuxScreen;
	
	public bool shadowScreen;
	
	public bool darkelfScreen;
	
	public bool jackScreen;
	
	/// <summary>
	/// Root object of each panel; its letters match a flag and an array, e.g. slGO pairs with
	/// slenderScreen and _SLS.
	/// </summary>
	public GameObject maGO;
	
	public GameObject exGO;
	
	public GameObject chGO;
	
	public GameObject slGO;
	
	public GameObject jeGO;
	
	public GameObject viGO;
	
	public GameObject soGO;
	
	public GameObject knGO;
	
	public GameObject shGO;
	
	public GameObject daGO;
	
	public GameObject jaGO;
	
	public GameObject[] _MS;
	
	/// <summary>
	/// The forward methods switch these objects off on entering the matching panel, before the root
	/// goes on. A root listed in its own array still ends up active.
	/// </summary>
	public GameObject[] _ES;
	
	public GameObject[] _CHS;
	
	public GameObject[] _SLS;
	
	public GameObject[] _JES;
	
	public GameObject[] _VIS;
	
	public GameObject[] _SOS;
	
	public GameObject[] _KNS;
	
	public GameObject[] _SHS;
	
	public GameObject[] _DAS;
	
	public GameObject[] _JAS;
	
	/// <summary>
	/// Every clip plays through this source with PlayOneShot, so a new clip overlaps one still
	/// sounding.
	/// </summary>
	public AudioSource audioSource;
	
	public AudioClip forwardNoise;
	
	public AudioClip backNoise;
	
	/// <summary>
	/// Each character clip plays on entering that character's detail panel, in place of
	/// forwardNoise.
	/// </summary>
	public AudioClip slSound;
	
	public AudioClip jeSound;
	
	public AudioClip viSound;
	
	public AudioClip soSound;
	
	public AudioClip knSound;
	
	public AudioClip shSound;
	
	public AudioClip daSound;
	
	public AudioClip jaSound;
	
	/// <summary>
	/// Starts on the main panel with every other flag false. Until something else sets a flag, only
	/// GoToExtraScreen and GoToMultiplayerMenu act.
	/// </summary>
	public MainMenu()
	{
		mainScreen = true;
	}
	
	/// <summary>
	/// Loads by scene name and neither checks nor resets the flags.
	/// </summary>
	public virtual void GoToMultiplayerMenu()
	{
		Application.LoadLevel("MultiMenu");
	}
	
	/// <summary>
	/// Allowed only from the main panel; a second call does nothing because mainScreen is then
	/// false.
	/// </summary>
	public virtual void GoToExtraScreen()
	{
		if (mainScreen) {
			// A null _ES throws here, before any sound plays or flag changes.
			foreach (GameObject value in _ES) {
				value.SetActive(false);
			}
			exGO.SetActive(true);
			audioSource.PlayOneShot(forwardNoise);
			mainScreen = false;
			extraScreen = true;
			characterScreen = false;
			slenderScreen = false;
			jeffScreen = false;
			vincentScreen = false;
			sonixScreen = false;
			knuxScreen = false;
			shadowScreen = false;
			darkelfScreen = false;
			jackScreen = false;
		}
	}
	
	/// <summary>
	/// Allowed only from the extra panel, with the same clear-then-enable order using _CHS and
	/// chGO.
	/// </summary>
	public virtual void GoToCharacterScreen()
	{
		if (extraScreen) {
			foreach (GameObject value in _CHS) {
				value.SetActive(false);
			}
			chGO.SetActive(true);
			audioSource.PlayOneShot(forwardNoise);
			mainScreen = false;
			extraScreen = false;
			characterScreen = true;
			slenderScreen = false;
			jeffScreen = false;
			vincentScreen = false;
			sonixScreen = false;
			knuxScreen = false;
			shadowScreen = false;
			darkelfScreen = false;
			jackScreen = false;
		}
	}
	
	/// <summary>
	/// The eight character methods share this shape and are guarded by characterScreen. After one
	/// runs, the others are ignored until LeaveDescriptionsScreen returns to the list.
	/// </summary>
	public virtual void GoToSlenderScreen()
	{
		if (characterScreen) {
			foreach (GameObject value in _SLS) {
				value.SetActive(false);
			}
			slGO.SetActive(true);
			audioSource.PlayOneShot(slSound);
			mainScreen = false;
			extraScreen = false;
			characterScreen = false;
			slenderScreen = true;
			jeffScreen = false;
			vincentScreen = false;
			sonixScreen = false;
			knuxScreen = false;
			shadowScreen = false;
			darkelfScreen = false;
			jackScreen = false;
		}
	}
	
	public virtual void GoToJeffScreen()
	{
		if (characterScreen) {
			foreach (GameObject value in _JES) {
				value.SetActive(false);
			}
			jeGO.SetActive(true);
			audioSource.PlayOneShot(jeSound);
			mainScreen = false;
			extraScreen = false;
			characterScreen = false;
			slenderScreen = false;
			jeffScreen = true;
			vincentScreen = false;
			sonixScreen = false;
			knuxScreen = false;
			shadowScreen = false;
			darkelfScreen = false;
			jackScreen = false;
		}
	}
	
	public virtual void GoToVincentScreen()
	{
		if (characterScreen) {
			foreach (GameObject value in _VIS) {
				value.SetActive(false);
			}
			viGO.SetActive(true);
			audioSource.PlayOneShot(viSound);
			mainScreen = false;
			extraScreen = false;
			characterScreen = false;
			slenderScreen = false;
			jeffScreen = false;
			vincentScreen = true;
			sonixScreen = false;
			knuxScreen = false;
			shadowScreen = false;
			darkelfScreen = false;
			jackScreen = false;
		}
	}
	
	public virtual void GoToSonixScreen()
	{
		if (characterScreen) {
			foreach (GameObject value in _SOS) {
				value.SetActive(false);
			}
			soGO.SetActive(true);
			audioSource.PlayOneShot(soSound);
			mainScreen = false;
			extraScreen = false;
			characterScreen = false;
			slenderScreen = false;
			jeffScreen = false;
			vincentScreen = false;
			sonixScreen = true;
			knuxScreen = false;
			shadowScreen = false;
			darkelfScreen = false;
			jackScreen = false;
		}
	}
	
	public virtual void GoToKnuxScreen()
	{
		if (characterScreen) {
			foreach (GameObject value in _KNS) {
				value.SetActive(false);
			}
			knGO.SetActive(true);
			audioSource.PlayOneShot(knSound);
			mainScreen = false;
			extraScreen = false;
			characterScreen = false;
			slenderScreen = false;
			jeffScreen = false;
			vincentScreen = false;
			sonixScreen = false;
			knuxScreen = true;
			shadowScreen = false;
			darkelfScreen = false;
			jackScreen = false;
		}
	}
	
	public virtual void GoToShadowScreen()
	{
		if (characterScreen) {
			foreach (GameObject value in _SHS) {
				value.SetActive(false);
			}
			shGO.SetActive(true);
			audioSource.PlayOneShot(shSound);
			mainScreen = false;
			extraScreen = false;
			characterScreen = false;
			slenderScreen = false;
			jeffScreen = false;
			vincentScreen = false;
			sonixScreen = false;
			knuxScreen = false;
			shadowScreen = true;
			darkelfScreen = false;
			jackScreen = false;
		}
	}
	
	public virtual void GoToElfScreen()
	{
		if (characterScreen) {
			foreach (GameObject value in _DAS) {
				value.SetActive(false);
			}
			daGO.SetActive(true);
			audioSource.PlayOneShot(daSound);
			mainScreen = false;
			extraScreen = false;
			characterScreen = false;
			slenderScreen = false;
			jeffScreen = false;
			vincentScreen = false;
			sonixScreen = false;
			knuxScreen = false;
			shadowScreen = false;
			darkelfScreen = true;
			jackScreen = false;
		}
	}
	
	public virtual void GoToJackScreen()
	{
		if (characterScreen) {
			foreach (GameObject value in _JAS) {
				value.SetActive(false);
			}
			jaGO.SetActive(true);
			audioSource.PlayOneShot(jaSound);
			mainScreen = false;
			extraScreen = false;
			characterScreen = false;
			slenderScreen = false;
			jeffScreen = false;
			vincentScreen = false;
			sonixScreen = false;
			knuxScreen = false;
			shadowScreen = false;
			darkelfScreen = false;
			jackScreen = true;
		}
	}
	
	/// <summary>
	/// Back from the extra panel: exGO goes off, maGO goes on, and the flags return to the
	/// constructor's starting state.
	/// </summary>
	public virtual void LeaveExtraScreen()
	{
		if (extraScreen) {
			audioSource.PlayOneShot(backNoise);
			maGO.SetActive(true);
			exGO.SetActive(false);
			mainScreen = true;
			extraScreen = false;
			characterScreen = false;
			slenderScreen = false;
			jeffScreen = false;
			vincentScreen = false;
			sonixScreen = false;
			knuxScreen = false;
			shadowScreen = false;
			darkelfScreen = false;
			jackScreen = false;
		}
	}
	
	/// <summary>
	/// Back to the extra panel; unlike the forward moves, no array is cleared, and only the two
	/// roots are swapped.
	/// </summary>
	public virtual void LeaveCharacterScreen()
	{
		if (characterScreen) {
			audioSource.PlayOneShot(backNoise);
			exGO.SetActive(true);
			chGO.SetActive(false);
			mainScreen = false;
			extraScreen = true;
			characterScreen = false;
			slenderScreen = false;
			jeffScreen = false;
			vincentScreen = false;
			sonixScreen = false;
			knuxScreen = false;
			shadowScreen = false;
			darkelfScreen = false;
			jackScreen = false;
		}
	}
	
	/// <summary>
	/// A single back action for all eight detail panels. It switches every detail root off, so it
	/// needs no record of which character was open.
	/// </summary>
	public virtual void LeaveDescriptionsScreen()
	{
		// If no detail flag is set, nothing plays or changes, even when detail objects are visible.
		if (slenderScreen || jeffScreen || vincentScreen || sonixScreen || knuxScreen || shadowScreen || darkelfScreen || jackScreen) {
			audioSource.PlayOneShot(backNoise);
			// E.g. after GoToJeffScreen, jeGO goes off here, the other seven roots stay off, and
			// chGO is active again.
			chGO.SetActive(true);
			slGO.SetActive(false);
			jeGO.SetActive(false);
			viGO.SetActive(false);
			soGO.SetActive(false);
			knGO.SetActive(false);
			shGO.SetActive(false);
			daGO.SetActive(false);
			jaGO.SetActive(false);
			mainScreen = false;
			extraScreen = false;
			characterScreen = true;
			slenderScreen = false;
			jeffScreen = false;
			vincentScreen = false;
			sonixScreen = false;
			knuxScreen = false;
			shadowScreen = false;
			darkelfScreen = false;
			jackScreen = false;
		}
	}
	
}
