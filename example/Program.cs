using System;
using System.Linq;
using CnControls;
using SIS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Plays the engine's part for one run through the game as a player would: it loads the scenes,
/// steps frames, hands the player's touches, buttons and keys to the scripts, stands in for the
/// other player's client, and prints what the scripts did.
/// </summary>
public static class Program
{
    const float Frame = 0.1f;

    public static void Main()
    {
        Scenes.Install();
        IAPManager.purchaseFailedEvent += e => Say("store answers: " + e);

        // A returning player's saved progress, as the device holds it.
        ZPlayerPrefs.SetInt("JeffLevel", 1);
        ZPlayerPrefs.SetInt("JeffCurrentXP", 65);
        DBManager.SetPlayerData("health", new SimpleJSON.JSONData(2));
        DBManager.SetPlayerData("defense", new SimpleJSON.JSONData(1));
        DBManager.SetPlayerData("dmg", new SimpleJSON.JSONData(1));

        Title("Splash");
        Engine.LoadScene(Scenes.Intro);
        float waited = RunUntilScene(Scenes.MultiMenu);
        Say($"scene {Engine.Scene} after {waited:0.0} s");

        Title("Multiplayer menu");
        var menu = Object.FindObjectOfType<MultiplayerMenu>();
        menu.ChooseCharacter(Properties.Jeff);
        Say("Character " + ZPlayerPrefs.GetString("Character"));
        var shop = Object.FindObjectOfType<CustomizeScreen>();
        shop.Buy("JBlue");
        shop.Equip("JBlue");
        Say($"JBlue owned {DBManager.isPurchased("JBlue")}, buy button shown {shop.JeffBlue.activeSelf}, saved Jeff colour \"{ZPlayerPrefs.GetString("Jeff")}\"");
        var bars = Object.FindObjectOfType<Bars>();
        bars.UpdateCharacterBars();
        bars.UpdateCurrentBar();
        Say($"Jeff XP {bars.JeffXPText.text} (bar {bars.JeffBar.content.fillAmount:0.00}), clan Scorpion {bars.ScorpionClan.activeSelf}");
        menu.FowardSound();
        Say("played " + menu.audioSource.playedClips.Last().name);
        menu.GoToMainMenu();
        Step();
        Say("scene " + Engine.Scene);

        Title("Main menu");
        var main = Object.FindObjectOfType<MainMenu>();
        main.GoToExtraScreen();
        main.GoToCharacterScreen();
        main.GoToJeffScreen();
        Say($"Jeff panel {main.jeGO.activeSelf}, jeffScreen {main.jeffScreen}, played {main.audioSource.playedClips.Last().name}");
        main.LeaveDescriptionsScreen();
        main.LeaveCharacterScreen();
        main.LeaveExtraScreen();
        Say($"back on main: mainScreen {main.mainScreen}, main panel {main.maGO.activeSelf}");
        main.GoToMultiplayerMenu();
        Step();
        Say("scene " + Engine.Scene);

        Title("Room");
        Engine.LoadScene(Scenes.Room);
        PhotonNetwork.playerName = "Wolf";
        PhotonNetwork.JoinOrCreateRoom("Arena");
        Step();
        var ui = Object.FindObjectOfType<UI>();
        Say($"power-ups left: health {DBManager.GetPlayerData("health").AsInt}, defense {DBManager.GetPlayerData("defense").AsInt}, dmg {DBManager.GetPlayerData("dmg").AsInt}; icons shown {ui.HealthIMGS[0].gameObject.activeSelf}/{ui.DEFIMGS[0].gameObject.activeSelf}/{ui.DMGIMGS[0].gameObject.activeSelf}; Souls {ui.SoulsTxt.text} Spirits {ui.SpiritsTxt.text}");
        Step();
        var me = Mine();
        Say($"spawned {me.name}: health {me.health}, damage {me.damage}, defense {me.Defense}, sensitivity {PlayerPrefs.GetFloat("Sensitivity")}, {Kills()}, joined notice \"{ui.NewPlayerText.text}\"");

        // The other player's client joins, spawns its character in front of us and tells the room.
        var rival = PhotonNetwork.AddPlayer("Rival");
        PhotonNetwork.InstantiateFor(rival, Properties.ShadowEXE, new Vector3(0, 0, 3), Quaternion.identity);
        rival.SetCustomProperties(new Hashtable { { "Kills", 0 }, { "Deaths", 0 }, { "SlenderSpecial", 0 }, { "ShadowSpecial", 0 }, { "SonicSpecial", 0 } });
        PhotonNetwork.room.SetCustomProperties(new Hashtable { { "NewPlayer", 1 } });
        Step();
        Say($"second player joined: round timer {Object.FindObjectOfType<UIDeathMatch>().RoundTimer.text}");

        var stick = Object.FindObjectOfType<UltimateJoystick>();
        var start = me.transform.position;
        stick.position = new Vector2(0, 1);
        Run(1);
        stick.position = Vector2.zero;
        Say($"joystick forward 1 s: moved {start} -> {me.transform.position}, footsteps {me.GetComponent<Controller>().a.playedClips.Count}");
        ui.Run(null);
        Run(0.5f);
        ui.NotRun(null);
        Step();
        Say($"ran 0.5 s: at {me.transform.position}");

        var pad = Object.FindObjectOfType<Touchpad>();
        pad.OnDrag(new PointerEventData { delta = new Vector2(20, 0) });
        Run(0.5f);
        Say($"touchpad drag: yaw {me.transform.eulerAngles.y:0.0}");
        pad.OnDrag(new PointerEventData { delta = new Vector2(-20, 0) });
        Run(0.5f);
        pad.OnPointerUp(new PointerEventData());
        Say($"dragged back: yaw {me.transform.eulerAngles.y:0.0}");
        ui.slider.value = 12;
        Say($"sensitivity slider 12: camera speed {me.GetComponent<RotateCamera>().RotationSpeed}");

        var vy = me.GetComponent<Rigidbody>().velocity.y;
        me.GetComponent<Controller>().PlayerJump();
        Say($"jump on the ground: velocity y {vy} -> {me.GetComponent<Rigidbody>().velocity.y}");

        int sent = PhotonNetwork.Sent.Count;
        ui.AttackButton.onClick.Invoke();
        Step();
        ui.AttackButton.onClick.Invoke();
        var hit = PhotonNetwork.Sent.Skip(sent).FirstOrDefault(s => s.method == "RecieveDamage");
        Say($"punch: Punching {me.GetComponent<Animator>().GetBool("Punching")}, hit {hit.view?.name} for {hit.args?[0]}, sound {me.GetComponent<AudioSource>().playedClips.Last().name}");

        ui.BlockButton.onClick.Invoke();
        Say($"block: blocking {me.Blocking}, attack button {ui.AttackButton.interactable}");
        float before = me.health;
        FromRival(me, 15);
        Say($"blocked hit: health {before} -> {me.health}");
        ui.BlockButton.onClick.Invoke();
        before = me.health;
        FromRival(me, 15);
        Say($"hit: health {before} -> {me.health}, bar {ui.bar.content.fillAmount:0.00}, red flash fades to {ui.redScreen.alpha}");

        ui.SpecialButton.onClick.Invoke();
        Say($"special: Jeff screen {ui.JeffSpecialScreen.activeSelf}, controls shown {ui.RegularScreen.activeSelf}, Special set {PhotonNetwork.player.customProperties.ContainsKey("Special")}");
        Run(36);
        Say($"36 s later: Jeff screen {ui.JeffSpecialScreen.activeSelf}, controls shown {ui.RegularScreen.activeSelf}, Special set {PhotonNetwork.player.customProperties.ContainsKey("Special")}");

        ui.CC("gg");
        ui.CC("");
        Say($"chat: {string.Join(" | ", ui.Chat.GetComponentsInChildren<Text>().Select(t => t.text))}");

        before = me.health;
        Engine.PressKey(KeyCode.Space);
        Step();
        Say($"Space key: health {before} -> {me.health}, Jeff's hoodie {me.GetComponent<Jeff>().MAT.materials[1].name}");
        FromRival(me, 80);
        Say($"killed by Rival: {Kills()}, Rival's Kills {rival.customProperties["Kills"]}, body {Object.FindObjectsOfType<DeadReplacement>().FirstOrDefault()?.name}");
        Run(3.5f);
        me = Mine();
        Say($"respawned {me.name}: health {me.health}, {Kills()}");

        // The other client reports that we killed it.
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Kills", 1 } });
        me.photonView.RPC("AddScoreText", PhotonNetwork.player);
        Say($"kill: score {ui.ScoreText.text}, kill point {ui.KillPoint.activeSelf}");

        Title("Round end");
        waited = 0;
        while (!PhotonNetwork.room.customProperties.ContainsKey("End")) { Run(1); waited++; }
        Step();
        Say($"round over after {waited} s more: end screen {ui.EndScreen.activeSelf}");
        foreach (Transform row in Enumerable.Range(0, ui.NamePanel.childCount).Select(ui.NamePanel.GetChild))
            Say($"scoreboard: {row.FindChild("Id").GetComponent<Text>().text} {row.FindChild("Kill").GetComponent<Text>().text}");
        Say($"reward shown {ui.Reward.activeSelf}: Spirits {DBManager.GetFunds("Spirits")}; Jeff level {ZPlayerPrefs.GetInt("JeffLevel")}, XP {ZPlayerPrefs.GetInt("JeffCurrentXP")}, leveled up {Experience.LeveledUp}");
        waited = RunUntilScene(Scenes.MultiMenu);
        Say($"left the room: interstitial failed, Vungle asked {Vungle.PlayRequests.Count} time(s); scene {Engine.Scene} after {waited:0.0} s");

        Title("Back in the multiplayer menu");
        Step();
        var levelUp = Object.FindObjectOfType<LeveledUpScreens>();
        Say($"level 2 screen {levelUp.Level2Screen.activeSelf}: Spirits {DBManager.GetFunds("Spirits")}, Souls {DBManager.GetFunds("Souls")}");
    }

    static Player Mine() => Object.FindObjectsOfType<Player>().First(p => p.photonView.isMine);

    static string Kills() => $"Kills {PhotonNetwork.player.customProperties["Kills"]} Deaths {PhotonNetwork.player.customProperties["Deaths"]}";

    /// <summary>The other player's punch, as it arrives from that client.</summary>
    static void FromRival(Player target, float damage) =>
        target.photonView.RPC("RecieveDamage", PhotonTargets.All, damage, PhotonNetwork.playerList.Last());

    static void Step() => Engine.Step(Frame);

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 1e-3f; t += Frame) Step();
    }

    static float RunUntilScene(string scene)
    {
        float t = 0;
        for (; Engine.Scene != scene && t < 60; t += Frame) Step();
        return t;
    }

    static void Title(string s) => Console.WriteLine("== " + s);
    static void Say(string s) => Console.WriteLine("   " + s);
}
