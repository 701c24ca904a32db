/*
 * Groups the multiplayer menu's Text labels as Inspector-assigned fields, with single Text
 * references alongside four Text arrays, plus a private int l.
 */
using UnityEngine;
using UnityEngine.UI;
public class MultiplayerLanguage : MonoBehaviour {
	private int l;
	public Text Multiplayer, onlinebattle, fight, the, arena, powerups, powerups2, choosemap, main, currentcharacter, joinrandom, playerid, unlimitedpower, standout, watchawesomevideos, reward, keepadv, percentDMG, percentH, percentDEF, Characters, chooseVillian;
	public Text[] stores, customize, freesouls, Match1;

	void Start(){
	}
	void Update(){
	}
	public void ChangeLAnguage(int i){
	}
	public void UpdateLanguage(){
	}
}
