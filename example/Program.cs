/*
 * Runs a scripted session through the game's scripts from splash screen to a second round,
 * printing the state they leave behind. Main goes phase by phase. After a scene is reached it
 * finds the live components with FindObjectOfType, calls their public methods or feeds them
 * touches, RPCs and property changes through PhotonNetwork, then advances time with Step or Run.
 * The phases share static state: saved progress in ZPlayerPrefs and DBManager, the room and the
 * Sent log in PhotonNetwork, and Vungle's request list. Later phases read what earlier ones left
 * there.
 */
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
    /// <summary>
    /// Every Step hands this many seconds to Engine.Step, so Run and RunUntilScene count time in
    /// tenths: one second is ten calls.
    /// </summary>
    const float Frame = 0.1f;

    public static void Main()
    {
        // This must come before the first LoadScene. It subscribes Scenes.Build to SceneLoaded and
        // registers the prefabs that PhotonNetwork.InstantiateFor builds; without it Intro would
        // load with nothing in it.
        Scenes.Install();
        // Prints each purchase failure as it is raised, so any failed purchase during the run
        // shows in the output.
        IAPManager.purchaseFailedEvent += e => Say("store answers: " + e);

        // A returning player's saved progress, as the device holds it.
        ZPlayerPrefs.SetInt("JeffLevel", 1);
        ZPlayerPrefs.SetInt("JeffCurrentXP", 65);
        // Two health, one defense and one dmg power-up in stock; the room phase prints what is
        // left of them and whether their icons show.
        DBManager.SetPlayerData("health", new SimpleJSON.JSONData(2));
        DBManager.SetPlayerData("defense", new SimpleJSON.JSONData(1));
        DBManager.SetPlayerData("dmg", new SimpleJSON.JSONData(1));

        Title("Splash");
        Engine.LoadScene(Scenes.Intro);
        // Steps until the Intro scene's scripts have moved on to MultiMenu, giving up at 60 s; the
        // seconds returned are frames taken times 0.1.
        float waited = RunUntilScene(Scenes.MultiMenu);
        Say($"scene {Engine.Scene} after {waited:0.0} s");

        Title("Multiplayer menu");
        // Looked up only once MultiMenu is reached, since Scenes.Build adds MultiplayerMenu,
        // CustomizeScreen, Bars and LeveledUpScreens for that scene.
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
        // Vungle.playAdWithOptions only appends its options to PlayRequests and grants nothing, so
        // the count shows whether a request was made.
        menu.FreeSouls();
        Say($"free Souls: no ad filled, Vungle asked {Vungle.PlayRequests.Count} time(s), Souls {DBManager.GetFunds("Souls")}");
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
        PhotonNetwork.playerName = "Wolf";
        // PhotonNetwork posts OnJoinedLobby, OnPhotonRandomJoinFailed and OnJoinedRoom each one
        // frame after its call, so the room is only reached as frames pass; Spawned keeps stepping
        // until the character exists.
        Object.FindObjectOfType<MultiplayerMenu>().GoToArena(Properties.Woods);
        Step();
        Step();
        var ui = Object.FindObjectOfType<UI>();
        Say($"scene {Engine.Scene}, connected {PhotonNetwork.connected} as version {PhotonNetwork.gameVersion}");
        Say($"power-ups left: health {DBManager.GetPlayerData("health").AsInt}, defense {DBManager.GetPlayerData("defense").AsInt}, dmg {DBManager.GetPlayerData("dmg").AsInt}; icons shown {ui.HealthIMGS[0].gameObject.activeSelf}/{ui.DEFIMGS[0].gameObject.activeSelf}/{ui.DMGIMGS[0].gameObject.activeSelf}; Souls {ui.SoulsTxt.text} Spirits {ui.SpiritsTxt.text}");
        var me = Spawned();
        Say($"no room to join, so made one: master {PhotonNetwork.isMasterClient}, players {PhotonNetwork.room.playerCount}");
        Say($"spawned {me.name}: health {me.health}, damage {me.damage}, defense {me.Defense}, sensitivity {PlayerPrefs.GetFloat("Sensitivity")}, {Kills()}, joined notice \"{ui.NewPlayerText.text}\"");

        // The other player's client joins, spawns its character in front of us and tells the room.
        var rival = PhotonNetwork.AddPlayer("Rival");
        // Owned by the rival's ID, so isMine is false for this copy and Mine() still returns our
        // own character; it is placed 3 units ahead on z.
        PhotonNetwork.InstantiateFor(rival, Properties.ShadowEXE, new Vector3(0, 0, 3), Quaternion.identity);
        // Merging these keys broadcasts OnPhotonPlayerPropertiesChanged, which is how the scripts
        // see the newcomer's score fields.
        rival.SetCustomProperties(new Hashtable { { "Kills", 0 }, { "Deaths", 0 }, { "SlenderSpecial", 0 }, { "ShadowSpecial", 0 }, { "SonicSpecial", 0 } });
        // Setting NewPlayer broadcasts OnPhotonCustomRoomPropertiesChanged to every behaviour; the
        // round timer is read only after one more frame.
        PhotonNetwork.room.SetCustomProperties(new Hashtable { { "NewPlayer", 1 } });
        Step();
        Say($"second player joined: round timer {Object.FindObjectOfType<UIDeathMatch>().RoundTimer.text}");

        var stick = Object.FindObjectOfType<UltimateJoystick>();
        var start = me.transform.position;
        // Full forward deflection for ten frames, then released so later steps do not keep moving
        // the character.
        stick.position = new Vector2(0, 1);
        Run(1);
        stick.position = Vector2.zero;
        Say($"joystick forward 1 s: moved {start} -> {me.transform.position}, footsteps {me.GetComponent<Controller>().a.playedClips.Count}");
        // Run and NotRun are handed null for their argument; five frames pass between them.
        ui.Run(null);
        Run(0.5f);
        ui.NotRun(null);
        Step();
        Say($"ran 0.5 s: at {me.transform.position}");

        var pad = Object.FindObjectOfType<Touchpad>();
        // Five frames, each with a delta of 20 on the horizontal touchpad axis.
        // Touchpad.LateUpdate zeroes both axes after every frame, so each delta is read in one
        // frame only.
        Drag(pad, 20, 5);
        Say($"touchpad drag of 20 in each of 5 frames: yaw {me.transform.eulerAngles.y:0.0}");
        // No OnDrag this frame, so the axes hold 0 from the last LateUpdate and the printed yaw
        // shows whether anything turns the view without a drag.
        Step();
        Say($"finger held still for a frame: yaw {me.transform.eulerAngles.y:0.0}");
        Drag(pad, -20, 5);
        // Lifting the finger also zeroes both axes.
        pad.OnPointerUp(new PointerEventData());
        Say($"dragged back: yaw {me.transform.eulerAngles.y:0.0}");
        ui.slider.value = 12;
        Say($"sensitivity slider 12: camera speed {me.GetComponent<RotateCamera>().RotationSpeed}");

        var vy = me.GetComponent<Rigidbody>().velocity.y;
        me.GetComponent<Controller>().PlayerJump();
        Say($"jump on the ground: velocity y {vy} -> {me.GetComponent<Rigidbody>().velocity.y}");

        // Counting Sent first lets the search below see only the RPCs the click sent. When no
        // RecieveDamage went out, FirstOrDefault gives a tuple with null view and args, hence the
        // ?. reads.
        int sent = PhotonNetwork.Sent.Count;
        Click(ui.AttackButton);
        var hit = PhotonNetwork.Sent.Skip(sent).FirstOrDefault(s => s.method == "RecieveDamage");
        Say($"punch: Punching {me.GetComponent<Animator>().GetBool("Punching")}, hit {hit.view?.name} for {hit.args?[0]}, sound {me.GetComponent<AudioSource>().playedClips.Last().name}");

        // Each of the two hits follows one click on BlockButton, so the two health changes can be
        // compared.
        Click(ui.BlockButton);
        Say($"block: blocking {me.Blocking}, attack button {ui.AttackButton.interactable}");
        float before = me.health;
        FromRival(me, 15);
        Say($"blocked hit: health {before} -> {me.health}");
        Click(ui.BlockButton);
        before = me.health;
        FromRival(me, 15);
        Say($"hit: health {before} -> {me.health}, bar {ui.bar.content.fillAmount:0.00}, red flash {ui.redScreen.alpha}");

        Run(1);
        Say($"a second later: red flash {ui.redScreen.alpha}");
        ui.CC("gg");
        ui.CC("");
        Say($"chat: {string.Join(" | ", ui.Chat.GetComponentsInChildren<Text>().Select(t => t.text))}");

        before = me.health;
        Engine.PressKey(KeyCode.Space);
        Step();
        Say($"Space key: health {before} -> {me.health}, Jeff's hoodie {me.GetComponent<Jeff>().MAT.materials[1].name}");
        // 80 damage from Rival. Hashtable reads a missing key as null, so the Kills values print
        // even if a key was never set.
        FromRival(me, 80);
        Say($"killed by Rival: {Kills()}, Rival's Kills {rival.customProperties["Kills"]}, body {Object.FindObjectsOfType<DeadReplacement>().FirstOrDefault()?.name}");
        // 35 frames, which spans the 3 seconds Scenes.DeadBody gives the dead body before the
        // respawn is looked up.
        Run(3.5f);
        // Re-queried so the prints and the next punch use whichever Player this client owns now.
        me = Mine();
        Say($"respawned {me.name}: health {me.health}, {Kills()}");
        sent = PhotonNetwork.Sent.Count;
        Click(ui.AttackButton);
        Say($"punch after the respawn: {PhotonNetwork.Sent.Skip(sent).Count(s => s.method == "RecieveDamage")} hit(s) sent");

        // The other client reports each time that we killed it.
        for (int kills = 1; kills <= 3; kills++)
        {
            // Each pass raises our Kills by one and broadcasts the change. AddScoreText then runs
            // here with no arguments, because an RPC aimed at PhotonNetwork.player executes
            // locally.
            PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Kills", kills } });
            me.photonView.RPC("AddScoreText", PhotonNetwork.player);
            Say($"kill: score {ui.ScoreText.text}, kill point {ui.KillPoint.activeSelf}, special button shown {ui.SpecialButton.gameObject.activeInHierarchy}");
        }

        Click(ui.SpecialButton);
        Say($"special: Jeff screen {ui.JeffSpecialScreen.activeSelf}, controls shown {ui.RegularScreen.activeSelf}, Special set {PhotonNetwork.player.customProperties.ContainsKey("Special")}");
        // 360 frames.
        Run(36);
        Say($"36 s later: Jeff screen {ui.JeffSpecialScreen.activeSelf}, controls shown {ui.RegularScreen.activeSelf}, Special set {PhotonNetwork.player.customProperties.ContainsKey("Special")}, special button shown {ui.SpecialButton.gameObject.activeInHierarchy}");

        Title("Round end");
        waited = 0;
        // Each pass is one second (ten frames), so waited counts whole seconds until the room
        // properties carry End.
        while (!PhotonNetwork.room.customProperties.ContainsKey("End")) { Run(1); waited++; }
        Step();
        Say($"round over after {waited} s more: end screen {ui.EndScreen.activeSelf}");
        // Walks NamePanel's children by index and reads each row through children named Id and
        // Kill, the names Scenes gives PlayerIDPanel's children.
        foreach (Transform row in Enumerable.Range(0, ui.NamePanel.childCount).Select(ui.NamePanel.GetChild))
            Say($"scoreboard: {row.FindChild("Id").GetComponent<Text>().text} {row.FindChild("Kill").GetComponent<Text>().text}");
        Say($"reward shown {ui.Reward.activeSelf}: Spirits {DBManager.GetFunds("Spirits")}; Jeff level {ZPlayerPrefs.GetInt("JeffLevel")}, XP {ZPlayerPrefs.GetInt("JeffCurrentXP")}, leveled up {Experience.LeveledUp}");
        waited = RunUntilScene(Scenes.MultiMenu);
        Say($"left the room: interstitial failed, Vungle asked {Vungle.PlayRequests.Count} time(s); scene {Engine.Scene} after {waited:0.0} s");

        Title("Back in the multiplayer menu");
        Step();
        var levelUp = Object.FindObjectOfType<LeveledUpScreens>();
        Say($"level 2 screen {levelUp.Level2Screen.activeSelf}: Spirits {DBManager.GetFunds("Spirits")}, Souls {DBManager.GetFunds("Souls")}");

        Title("Second round");
        // City is not a case in Scenes.Build, so its default branch builds it as a room like
        // Woods.
        Object.FindObjectOfType<MultiplayerMenu>().GoToArena(Properties.City);
        me = Spawned();
        Say($"scene {Engine.Scene}: connected afresh {PhotonNetwork.connected}, master {PhotonNetwork.isMasterClient}, players {PhotonNetwork.room.playerCount}, spawned {me.name}");
        Object.FindObjectOfType<RoomManager>().Leave();
        Say($"left from the pause menu: connected {PhotonNetwork.connected}");
        waited = RunUntilScene(Scenes.MultiMenu);
        Say($"scene {Engine.Scene} after {waited:0.0} s");
    }

    /// <summary>
    /// Null until a Player owned by this client exists. isMine also counts owner-0 views while this
    /// client is master, but character views get their owner's ID from InstantiateFor.
    /// </summary>
    static Player Mine() => Object.FindObjectsOfType<Player>().FirstOrDefault(p => p.photonView.isMine);

    /// <summary>Steps until the game has joined a room and its character has started.</summary>
    static Player Spawned()
    {
        while (Mine() == null) Step();
        // One frame past the first sighting, then looked up again rather than reusing the loop's
        // result.
        Step();
        return Mine();
    }

    /// <summary>A touch on the button, as the engine hands it on.</summary>
    static void Click(Button button) => button.OnPointerClick(new PointerEventData());

    /// <summary>The finger moves by dx in each of the frames.</summary>
    static void Drag(Touchpad pad, float dx, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            pad.OnDrag(new PointerEventData { delta = new Vector2(dx, 0) });
            Step();
        }
    }

    /// <summary>
    /// Hashtable reads a missing key as null, so before the properties are set this prints blanks
    /// rather than throwing.
    /// </summary>
    static string Kills() => $"Kills {PhotonNetwork.player.customProperties["Kills"]} Deaths {PhotonNetwork.player.customProperties["Deaths"]}";

    /// <summary>The other player's punch, as it arrives from that client.</summary>
    static void FromRival(Player target, float damage) =>
        target.photonView.RPC("RecieveDamage", PhotonTargets.All, damage, PhotonNetwork.playerList.Last());

    static void Step() => Engine.Step(Frame);

    static void Run(float seconds)
    {
        // The 1e-3 slack absorbs float drift in t. Run(1) steps at t = 0, 0.1 … 0.9 (ten frames)
        // and Run(0.5f) takes five, with no extra frame from accumulated error.
        for (float t = 0; t < seconds - 1e-3f; t += Frame) Step();
    }

    static float RunUntilScene(string scene)
    {
        float t = 0;
        // Stops at the scene or at 60 s (600 frames); t is 0 if the scene is already current.
        for (; Engine.Scene != scene && t < 60; t += Frame) Step();
        return t;
    }

    static void Title(string s) => Console.WriteLine("== " + s);
    static void Say(string s) => Console.WriteLine("   " + s);
}
