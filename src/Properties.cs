/*
 * Holds shared string constants for map names, character names, custom property keys and ad zone
 * ids. The character and property strings equal the literals Player.cs uses, such as "Sonic.EXE",
 * "Kills" and "SlenderSpecial".
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class Properties : MonoBehaviour {
    public const string Church = "Church";
    public const string City = "City";
    public const string DeadTown = "DeadTown";
    public const string RedHillZone = "RedHillZone";
    public const string Woods = "Woods";
    public const string Aftermath = "Aftermath";
    public const string Slenderman = "Slender";
    public const string Jeff = "Jeff";
    public const string SonicEXE = "Sonic.EXE";
    public const string ShadowEXE = "Shadow.EXE";
    public const string KnucklesEXE = "Knuckles.EXE";
    public const string Vincent = "Vincent";
    public const string DarkElf = "DarkElf";
    public const string Jack = "Jack";
    /// <summary>
    /// Keys for player custom properties. Special is removed with a null value when a special ends,
    /// and each ...Special key holds an int counter of active effects.
    /// </summary>
    public const string Kills = "Kills";
    public const string Deaths = "Deaths";
    public const string Special = "Special";
    public const string SlenderSpecial = "SlenderSpecial";
    public const string ShadowSpecial = "ShadowSpecial";
    public const string SonicSpecial = "SonicSpecial";
    public const string Interstital = "YOUR_INTERSTITIAL_ZONE_ID";
    public const string SoulsV4VC = "YOUR_V4VC_ZONE_ID";
    public const string Version = "1";
    /// <summary>
    /// The start time property is stored under the short key "ST", not under its own name.
    /// </summary>
    public const string StartTime = "ST";
    public const string NewPlayer = "NewPlayer";
    public const string End = "End";
    public const string PlayersInRoom = "PlayersInRoom";
    public const string NewMaster = "NewMaster";
    public const string MasterSetTime = "MasterSetTime";
}
