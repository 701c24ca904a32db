/*
 * Drives the game's jobs one test at a time through the GameTest base, which resets the engine,
 * room client, ad hooks and store before each test. Most tests load a scene or call Enter to reach
 * an arena as room master, then advance game time in 0.1 second frames with Step or Run. Other
 * players are simulated with Rival, and their punches with Hit, which arrive as RPCs. Results are
 * read back from scene objects, ZPlayerPrefs and DBManager values, room and player custom
 * properties, and the RPCs recorded in PhotonNetwork.Sent.
 */
using System;
using System.Linq;
using AdColony;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Object = UnityEngine.Object;

/// <summary>One test a job of JOBS.md, started as the game starts it.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void J01_SplashLoadsTheMultiplayerMenuAfterSixSeconds()
    {
        // The intro should hand over to the multiplayer menu after six seconds of game time, not
        // before.
        Engine.LoadScene(Scenes.Intro);
        // 58 frames of 0.1 seconds is 5.8 seconds, just short of the handover.
        Step(58);
        Assert.Equal(Scenes.Intro, Engine.Scene);
        // Four more frames bring the total to 6.2 seconds, past the six second mark.
        Step(4);
        Assert.Equal(Scenes.MultiMenu, Engine.Scene);
    }

    [Fact]
    public void J02_MainMenuWalksThroughEachPanelAndBack()
    {
        Engine.LoadScene(Scenes.MainMenu);
        var m = Find<MainMenu>();
        // Asking for the character screen from the main screen must do nothing; it only opens from
        // the extras screen.
        m.GoToCharacterScreen();
        Assert.False(m.chGO.activeSelf);
        m.GoToExtraScreen();
        Assert.True(m.exGO.activeSelf && m.extraScreen && !m.mainScreen);
        m.GoToCharacterScreen();
        Assert.True(m.chGO.activeSelf && m.characterScreen);
        // Each entry pairs a description opener with the panel it should show and the clip it
        // should play, so one loop covers all eight characters.
        var panels = new (Action go, GameObject panel, AudioClip clip)[]
        {
            (m.GoToSlenderScreen, m.slGO, m.slSound), (m.GoToJeffScreen, m.jeGO, m.jeSound), (m.GoToVincentScreen, m.viGO, m.viSound),
            (m.GoToSonixScreen, m.soGO, m.soSound), (m.GoToKnuxScreen, m.knGO, m.knSound), (m.GoToShadowScreen, m.shGO, m.shSound),
            (m.GoToElfScreen, m.daGO, m.daSound), (m.GoToJackScreen, m.jaGO, m.jaSound),
        };
        foreach (var p in panels)
        {
            p.go();
            Assert.True(p.panel.activeSelf && !m.characterScreen);
            Assert.Same(p.clip, m.audioSource.playedClips.Last());
            // Leaving a description must hide that panel and return to the character screen, so
            // the next entry starts from the same state.
            m.LeaveDescriptionsScreen();
            Assert.False(p.panel.activeSelf);
            Assert.True(m.characterScreen && m.chGO.activeSelf);
        }
        m.LeaveCharacterScreen();
        Assert.True(m.extraScreen && !m.chGO.activeSelf);
        m.LeaveExtraScreen();
        Assert.True(m.mainScreen && m.maGO.activeSelf && !m.exGO.activeSelf);
        // Leaving the extras screen for the main screen plays the back noise as its last clip.
        Assert.Same(m.backNoise, m.audioSource.playedClips.Last());
        m.GoToMultiplayerMenu();
        // The scene change only shows up after a frame.
        Step();
        Assert.Equal(Scenes.MultiMenu, Engine.Scene);
    }

    [Fact]
    public void J03_MultiplayerMenuSavesTheCharacterThatSpawnsAndLoadsTheMainMenu()
    {
        Engine.LoadScene(Scenes.MultiMenu);
        var menu = Find<MultiplayerMenu>();
        menu.FowardSound();
        menu.BackSound();
        // Clips are recorded in the order they were played, so forward must come before back.
        Assert.Equal(new[] { menu.forwardNoise, menu.backNoise }, menu.audioSource.playedClips);
        menu.GoToMainMenu();
        Step();
        Assert.Equal(Scenes.MainMenu, Engine.Scene);

        // The spawned player object is named after the chosen character, which shows the saved
        // choice reached the arena.
        Assert.Equal(Properties.Vincent, Enter(Properties.Vincent).name);
    }

    [Fact]
    public void J04_J29_FreeSoulsFallBackToVungleAndFilledAdsShowAndPay()
    {
        Engine.LoadScene(Scenes.Intro);
        // One frame in the intro is enough to create the Experience singleton that the later steps
        // use.
        Step();
        Assert.True(Experience.instance != null);

        Engine.LoadScene(Scenes.MultiMenu);
        // With no interstitial filled, asking for free souls falls back to a Vungle play request
        // that is not incentivized.
        Find<MultiplayerMenu>().FreeSouls();
        Assert.Equal(false, Vungle.PlayRequests.Single()["incentivized"]);
        var ad = new InterstitialAd();
        // The filled interstitial is passed to the request hook, which must show that same ad.
        Ads.OnRequestInterstitial(ad);
        Assert.Same(ad, Ads.Shown.Single());
        // The granted reward of 5 is added to the Souls balance, which starts at zero because the
        // store is reset.
        Ads.OnRewardGranted("zone", true, "Souls", 5);
        Assert.Equal(5, DBManager.GetFunds("Souls"));
    }

    [Fact]
    public void J05_CustomizeShopHidesOwnedColoursAndEquipsOnlyThose()
    {
        // Owning only the red Slender colour should hide its buy button while the unowned blue one
        // stays visible.
        Own("SLRed");
        Engine.LoadScene(Scenes.MultiMenu);
        var shop = Find<CustomizeScreen>();
        Assert.False(shop.SlenderRed.activeSelf);
        Assert.True(shop.SlenderBlue.activeSelf);

        string failed = null;
        Action<string> onFail = e => failed = e;
        // The handler is removed straight after the purchase attempt so it cannot leak into other
        // tests, since the event is static.
        IAPManager.purchaseFailedEvent += onFail;
        // A buy attempt here must fail: the failure event fires, the item stays unowned and its
        // button stays shown.
        shop.Buy("JBlue");
        IAPManager.purchaseFailedEvent -= onFail;
        Assert.NotNull(failed);
        Assert.False(DBManager.isPurchased("JBlue"));
        Assert.True(shop.JeffBlue.activeSelf);
        // A successful purchase callback is what hides the buy button.
        shop.HandleSuccessfulPurchase("JBlue");
        Assert.False(shop.JeffBlue.activeSelf);

        // Equipping an item that is not owned leaves the Jeff colour pref unset, which reads as an
        // empty string.
        shop.Equip("JBlue");
        Assert.Equal("", ZPlayerPrefs.GetString("Jeff"));
        shop.Equip("SLRed");
        Assert.Equal("Red", ZPlayerPrefs.GetString("Slender"));
        // Default clears the saved colour again, back to the empty string.
        shop.Default("Slender");
        Assert.Equal("", ZPlayerPrefs.GetString("Slender"));
    }

    [Fact]
    public void J06_BarsShowEachCharactersExperience()
    {
        // Jeff at level 3 with 60 XP: the bar text shows 60/120, so a level 3 maximum of 120, and
        // the fill is 60 / 120 = 0.5.
        ZPlayerPrefs.SetInt("JeffLevel", 3);
        ZPlayerPrefs.SetInt("JeffCurrentXP", 60);
        // Sonic.EXE has no saved level, so level 0 with a maximum of 30 gives 15/30; Slender has
        // nothing saved and shows 0/30.
        ZPlayerPrefs.SetInt("Sonic.EXECurrentXP", 15);
        ZPlayerPrefs.SetString("Character", Properties.Jeff);
        // Init is called after the prefs are written so Experience reads the character and values
        // set above.
        Experience.Instance.Init();
        Engine.LoadScene(Scenes.MultiMenu);
        var bars = Find<Bars>();
        bars.UpdateCharacterBars();
        Assert.Equal("60/120", bars.JeffXPText.text);
        Assert.Equal("15/30", bars.SonicXPText.text);
        Assert.Equal("0/30", bars.SlenderXPText.text);
        Assert.Equal(0.5f, bars.JeffBar.content.fillAmount);
        // The current bar follows the saved character, Jeff here, so it repeats Jeff's 60/120 and
        // 0.5 fill.
        bars.UpdateCurrentBar();
        Assert.Equal("60/120", bars.CurrentXPText.text);
        Assert.Equal(0.5f, bars.CurrentBar.content.fillAmount);
        Assert.True(bars.ScorpionClan.activeSelf);
    }

    [Fact]
    public void J07_ExperienceLevelsUpAtTheLevelsMaximum()
    {
        ZPlayerPrefs.SetString("Character", Properties.Jeff);
        // Jeff starts at 27 of the level 0 maximum of 30.
        ZPlayerPrefs.SetInt("JeffCurrentXP", 27);
        // After the first gain the stored XP reads 29 with no level-up flag.
        Experience.Instance.GainXP(3);
        Assert.Equal(29, ZPlayerPrefs.GetInt("JeffCurrentXP"));
        Assert.False(Experience.LeveledUp);
        // The second gain reaches the maximum: XP resets to 0, the level becomes 1 and LeveledUp
        // is set.
        Experience.Instance.GainXP(3);
        Assert.Equal(0, ZPlayerPrefs.GetInt("JeffCurrentXP"));
        Assert.Equal(1, ZPlayerPrefs.GetInt("JeffLevel"));
        Assert.True(Experience.LeveledUp);
    }

    [Fact]
    public void J08_LevelUpScreenPaysOnce()
    {
        ZPlayerPrefs.SetString("Character", Properties.Vincent);
        ZPlayerPrefs.SetInt("VincentLevel", 8);
        // LeveledUp set with Vincent at level 8 should show the level 8 screen when the menu
        // loads.
        Experience.LeveledUp = true;
        Engine.LoadScene(Scenes.MultiMenu);
        Step();
        Assert.True(Find<LeveledUpScreens>().Level8Screen.activeSelf);
        // A second menu load must not show the screen again, and the balances must still hold a
        // single payout of 12 Spirits and 5 Souls.
        Engine.LoadScene(Scenes.MultiMenu);
        Step();
        Assert.False(Find<LeveledUpScreens>().Level8Screen.activeSelf);
        Assert.Equal(12, DBManager.GetFunds("Spirits"));
        Assert.Equal(5, DBManager.GetFunds("Souls"));
    }

    [Fact]
    public void J09_RoomEntrySpendsOneOfEachStoredPowerUp()
    {
        // Two stored health power-ups and one damage power-up, with no defense stored, and 4
        // Souls.
        DBManager.SetPlayerData("health", new SimpleJSON.JSONData(2));
        DBManager.SetPlayerData("dmg", new SimpleJSON.JSONData(1));
        DBManager.IncreaseFunds("Souls", 4);
        Enter(Properties.Jeff);
        var rm = Find<RoomManager>();
        var ui = Find<UI>();
        // Entering a room uses one of each stored power-up: health drops from 2 to 1, damage from
        // 1 to 0, and defense stays at 0.
        Assert.Equal(1, DBManager.GetPlayerData("health").AsInt);
        Assert.Equal(0, DBManager.GetPlayerData("dmg").AsInt);
        Assert.Equal(0, DBManager.GetPlayerData("defense").AsInt);
        // Only the power-ups actually spent are flagged, and only their UI images are shown.
        Assert.True(rm.hasHEALTH && rm.hasDMG && !rm.hasDEF);
        Assert.All(ui.HealthIMGS, i => Assert.True(i.gameObject.activeSelf));
        Assert.All(ui.DEFIMGS, i => Assert.False(i.gameObject.activeSelf));
        // The Souls counter shows the balance of 4.
        Assert.Equal("4", ui.SoulsTxt.text);
    }

    [Fact]
    public void J10_JoiningSpawnsTheCharacterInItsSavedColour()
    {
        Own("VRed");
        ZPlayerPrefs.SetString("Character", Properties.Vincent);
        Engine.LoadScene(Scenes.MultiMenu);
        // Equipping the owned red suit saves Vincent's colour, which the spawned character must
        // then wear.
        Find<CustomizeScreen>().Equip("VRed");
        PhotonNetwork.playerName = "Wolf";
        var me = Enter(Properties.Vincent);
        var vincent = me.GetComponent<Vincent>();
        // Both the shared Player and the character's own component must be enabled on the local
        // copy.
        Assert.True(me.enabled && vincent.enabled);
        Assert.Same(vincent.red, vincent.Suit.material);
        // As the only player, the local character spawns at the first spawn spot.
        Assert.Equal(Find<RoomManager>().SpawnSpots[0].position, me.transform.position);
        var props = PhotonNetwork.player.customProperties;
        // Every score and special counter starts at zero in the player's custom properties.
        foreach (var key in new[] { "Kills", "Deaths", "SlenderSpecial", "ShadowSpecial", "SonicSpecial" })
            Assert.Equal(0, props[key]);
        // The room is told a player joined, and the joined panel shows the local name.
        Assert.Equal(1, PhotonNetwork.room.customProperties["NewPlayer"]);
        var rm = Find<RoomManager>();
        Assert.True(rm.JoinedPanel.activeSelf);
        Assert.Equal("Wolf", Find<UI>().NewPlayerText.text);
        // Run(6) passes a little over six seconds, after which the joined panel must be gone.
        Run(6);
        Assert.False(rm.JoinedPanel.activeSelf);
    }

    [Fact]
    public void J28_EnteringAnArenaConnectsMakesARoomAndLeavingDisconnects()
    {
        // Entering the City arena instead of the default room must load that scene and connect
        // with the game's version string.
        var me = Enter(Properties.Jeff, Properties.City);
        Assert.Equal(Properties.City, Engine.Scene);
        Assert.Equal(Properties.Version, PhotonNetwork.gameVersion);
        Assert.True(PhotonNetwork.connected && PhotonNetwork.isMasterClient);
        // Only one Player exists, and it is the one Enter returned.
        Assert.Same(me, Object.FindObjectOfType<Player>());
        Find<RoomManager>().Leave();
        Assert.False(PhotonNetwork.connected);
    }

    [Fact]
    public void J11_RoundTimerStartsWithTwoPlayersAndEndsAfter240Seconds()
    {
        Enter(Properties.Jeff);
        var timer = Find<UIDeathMatch>().RoundTimer;
        // Alone in the room, the timer waits and the master sets no start time.
        Assert.Equal("Waiting...", timer.text);
        Assert.False(PhotonNetwork.room.customProperties.ContainsKey("ST"));
        Rival(new Vector3(5, 0, 5));
        Step();
        // With a rival present, one frame changes the waiting text, while the start time still has
        // to be set.
        Assert.Equal("Waiting.", timer.text);

        // Announcing a new player through the room properties starts the round; after ten frames,
        // one second of the 240, the timer reads 3:59.
        PhotonNetwork.room.SetCustomProperties(new Hashtable { { "NewPlayer", 1 } });
        Step(10);
        Assert.Equal("3:59", timer.text);
        // The start time is changed in the local table only, without SetCustomProperties, and
        // master is reassigned; the timer still reads 3:59 after another second.
        PhotonNetwork.room.customProperties["ST"] = PhotonNetwork.time - 100;
        PhotonNetwork.SetMasterClient(PhotonNetwork.player);
        Step(10);
        Assert.Equal("3:59", timer.text);
        // Running past the full 240 seconds must make the master set the End property.
        Run(240);
        Assert.True(PhotonNetwork.room.customProperties.ContainsKey("End"));
    }

    [Fact]
    public void J11_LoneMasterClearsTheStartTime()
    {
        Enter(Properties.Jeff);
        // A lone master that sees a start time in the room removes it within one frame.
        PhotonNetwork.room.SetCustomProperties(new Hashtable { { "ST", PhotonNetwork.time } });
        Step();
        Assert.False(PhotonNetwork.room.customProperties.ContainsKey("ST"));
    }

    [Fact]
    public void J12_MatchEndShowsTheScoreboardPaysAndLeaves()
    {
        // Jeff at 29 of 30 XP, so the match's pay is enough to reach level 1.
        ZPlayerPrefs.SetInt("JeffCurrentXP", 29);
        // The intro creates Experience, which the match end needs to grant XP.
        Engine.LoadScene(Scenes.Intro);
        Step();
        PhotonNetwork.playerName = "Wolf";
        Enter(Properties.Jeff);
        var rival = Rival(new Vector3(5, 0, 5));
        // Kill counts of 12 for us and 4 for the rival set the scoreboard order.
        rival.SetCustomProperties(new Hashtable { { "Kills", 4 } });
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Kills", 12 } });
        // Setting End ends the match: within one frame our character is gone and the end screen
        // and standby camera are shown.
        PhotonNetwork.room.SetCustomProperties(new Hashtable { { "End", 1 } });
        Step();
        var ui = Find<UI>();
        Assert.Null(Mine());
        Assert.True(ui.EndScreen.activeSelf && Find<RoomManager>().standbyCam.activeSelf);
        // Each scoreboard row is read as its Id text and Kill text joined by a space, in child
        // order, so the highest kills come first.
        var rows = Enumerable.Range(0, ui.NamePanel.childCount).Select(i => ui.NamePanel.GetChild(i))
            .Select(r => r.FindChild("Id").GetComponent<Text>().text + " " + r.FindChild("Kill").GetComponent<Text>().text);
        Assert.Equal(new[] { "Wolf 12", "Rival 4" }, rows);
        // The match pays 2 Spirits and enough XP for level 1.
        Assert.Equal(2, DBManager.GetFunds("Spirits"));
        Assert.Equal(1, ZPlayerPrefs.GetInt("JeffLevel"));
        Assert.True(Experience.LeveledUp);

        // Just over six seconds in, the room is still joined.
        Run(6);
        Assert.NotNull(PhotonNetwork.room);
        // About a second more and the room is left, the fade image is opaque, one Vungle ad is
        // requested and the menu is loaded.
        Run(1.1f);
        Assert.Null(PhotonNetwork.room);
        Assert.Equal(1, ui.blk.alpha);
        Assert.Single(Vungle.PlayRequests);
        Assert.Equal(Scenes.MultiMenu, Engine.Scene);
    }

    [Fact]
    public void J12_MatchEndReachesAPlayerWaitingToRespawn()
    {
        var me = Enter(Properties.Jeff);
        // 200 damage kills our character, so the match ends while we wait to respawn.
        Hit(me, 200, Rival(new Vector3(5, 0, 5)));
        Step();
        PhotonNetwork.room.SetCustomProperties(new Hashtable { { "End", 1 } });
        var ui = Find<UI>();
        // The end screen still appears without a living character, and the scoreboard has both
        // players' rows.
        Assert.True(ui.EndScreen.activeSelf && Find<RoomManager>().standbyCam.activeSelf);
        Assert.Equal(2, ui.NamePanel.childCount);
        // Just over seven seconds is enough for the room to be left and the menu loaded.
        Run(7.1f);
        Assert.Null(PhotonNetwork.room);
        Assert.Equal(Scenes.MultiMenu, Engine.Scene);
    }

    [Fact]
    public void J13_LeaveShowsTheLoadScreenAndReturnsToTheMenu()
    {
        Enter(Properties.Jeff);
        var rm = Find<RoomManager>();
        // Leave shows the load screen and leaves the room at once; the menu scene follows one
        // frame later.
        rm.Leave();
        Assert.True(rm.LoadScreen.activeSelf);
        Assert.Null(PhotonNetwork.room);
        Step();
        Assert.Equal(Scenes.MultiMenu, Engine.Scene);
    }

    /// <summary>
    /// Each character gets the same health and damage from one of each power-up, but its own
    /// defense value.
    /// </summary>
    [Theory]
    [InlineData(Properties.Jeff, 3)]
    [InlineData(Properties.Slenderman, 6)]
    [InlineData(Properties.KnucklesEXE, 5)]
    [InlineData(Properties.SonicEXE, 9)]
    [InlineData(Properties.Vincent, 5)]
    [InlineData(Properties.ShadowEXE, 6)]
    public void J14_PlayerSetUpAppliesThePowerUps(string character, int defense)
    {
        // One stored unit of each power-up, spent on entry.
        foreach (var p in new[] { "health", "defense", "dmg" }) DBManager.SetPlayerData(p, new SimpleJSON.JSONData(1));
        var me = Enter(character);
        var ui = Find<UI>();
        // Health 150 and damage 80 against the 100 and 15 of the no power-up case; the health
        // bar's maximum follows the health.
        Assert.Equal(150, me.health);
        Assert.Equal(80, me.damage);
        Assert.Equal(defense, me.Defense);
        Assert.Equal(150, ui.bar.MaxValue);
        Assert.True(me.GetComponent<Controller>().enabled && me.GetComponent<RotateCamera>().enabled && me.cam.activeSelf);
        // With no sensitivity saved, 7 is stored and used as the camera rotation speed.
        Assert.Equal(7, PlayerPrefs.GetFloat("Sensitivity"));
        Assert.Equal(7, me.GetComponent<RotateCamera>().RotationSpeed);
        // The special button is hidden until the special has been earned.
        Assert.False(ui.SpecialButton.transform.parent.gameObject.activeSelf);
        // Spawn particles named after the character are created with a DestroyOverTime on them.
        Assert.Contains(Object.FindObjectsOfType<DestroyOverTime>(), d => d.name == character + "SpawnParticles");
    }

    [Fact]
    public void J14_PlayerSetUpWithoutPowerUps()
    {
        var me = Enter(Properties.Jeff);
        // Without power-ups Jeff has health 100, damage 15 and defense 2.
        Assert.Equal(100, me.health);
        Assert.Equal(15, me.damage);
        Assert.Equal(2, me.Defense);
    }

    [Fact]
    public void J15_MovementWalksRunsAndJumpsOnlyWhenGrounded()
    {
        var me = Enter(Properties.Jeff);
        var stick = Find<UltimateJoystick>();
        var controller = me.GetComponent<Controller>();
        // Pushing the stick forward for ten frames moves Jeff one unit along z, so 0.1 per frame.
        stick.position = new Vector2(0, 1);
        Step(10);
        Assert.Equal(1, me.transform.position.z, 3);
        Assert.True(me.selfAnim.GetBool("Walk"));
        // Walking has played two clips on the controller's audio source by then.
        Assert.Equal(2, controller.a.playedClips.Count);
        stick.position = new Vector2(0, -1);
        Step();
        Assert.True(me.GetComponent<Animator>().GetBool("BWalking"));
        // Releasing the stick sets the Walking flag on the Animator.
        stick.position = Vector2.zero;
        Step();
        Assert.True(me.GetComponent<Animator>().GetBool("Walking"));

        var ui = Find<UI>();
        float z = me.transform.position.z;
        // Holding run for five frames with the stick at rest still moves one unit forward, and the
        // joystick screen stays visible.
        ui.Run(null);
        Step(5);
        ui.NotRun(null);
        Assert.Equal(z + 1, me.transform.position.z, 3);
        Assert.True(ui.JoystickScreen.activeSelf);

        // A jump from the ground sets the Rigidbody's upward speed to 7.
        controller.PlayerJump();
        Assert.Equal(7, me.GetComponent<Rigidbody>().velocity.y);
        me.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Five units up and after a frame, the player is no longer grounded, so the second jump
        // leaves the upward speed at 0.
        me.transform.position = new Vector3(0, 5, 0);
        Step();
        controller.PlayerJump();
        Assert.Equal(0, me.GetComponent<Rigidbody>().velocity.y);
    }

    [Fact]
    public void J16_TouchpadTurnsTheCameraAtTheSlidersSpeed()
    {
        var me = Enter(Properties.Jeff);
        var pad = Find<CnControls.Touchpad>();
        // A horizontal drag of 10 turns the body's yaw by 7 degrees at the default speed of 7.
        pad.OnDrag(new UnityEngine.EventSystems.PointerEventData { delta = new Vector2(10, 0) });
        Step();
        Assert.Equal(7, me.transform.eulerAngles.y, 2);
        // A vertical drag of 10 pitches the camera origin by 7 degrees, read as 353 because Euler
        // angles wrap into 0 to 360.
        pad.OnDrag(new UnityEngine.EventSystems.PointerEventData { delta = new Vector2(0, 10) });
        Step();
        Assert.Equal(353, me.GetComponent<RotateCamera>().OriginTransform.eulerAngles.x, 2);
        // A frame without any drag leaves both angles where they were.
        Step();
        Assert.Equal(7, me.transform.eulerAngles.y, 2);
        Assert.Equal(353, me.GetComponent<RotateCamera>().OriginTransform.eulerAngles.x, 2);
        // Moving the slider changes the rotation speed and the saved sensitivity straight away.
        Find<UI>().slider.value = 12;
        Assert.Equal(12, me.GetComponent<RotateCamera>().RotationSpeed);
        Assert.Equal(12, PlayerPrefs.GetFloat("Sensitivity"));
    }

    [Fact]
    public void J17_AttackPunchesThePlayerInReach()
    {
        var me = Enter(Properties.Jeff);
        // The rival stands three units ahead, within reach of a punch.
        Rival(new Vector3(0, 0, 3));
        var attack = Find<UI>().AttackButton;
        Click(attack);
        // Exactly one damage RPC goes to the rival's view, carrying Jeff's damage of 15 and the
        // local player as the attacker.
        var hit = PhotonNetwork.Sent.Single(s => s.method == "RecieveDamage");
        Assert.Equal(Properties.ShadowEXE, hit.view.name);
        Assert.Equal(new object[] { 15f, PhotonNetwork.player }, hit.args);
        Assert.True(me.GetComponent<Animator>().GetBool("Punching"));
        // The first punch uses the right hand.
        Assert.True(me.selfAnim.GetBool("HittingRight") && !me.selfAnim.GetBool("HittingLeft"));
        Assert.Equal(me.SwingSound, me.GetComponent<AudioSource>().playedClips.Last());
        // After just over half a second, the next punch uses the left hand.
        Run(0.5f);
        Click(attack);
        Assert.True(me.selfAnim.GetBool("HittingLeft"));

        // Nine units away the rival is out of reach, so the third click adds no damage RPC and the
        // count stays at two.
        me.transform.position = new Vector3(0, 0, -6);
        Run(0.5f);
        Click(attack);
        Assert.Equal(2, PhotonNetwork.Sent.Count(s => s.method == "RecieveDamage"));
    }

    [Fact]
    public void J18_BlockTogglesAndStopsAttackAndMovement()
    {
        var me = Enter(Properties.Jeff);
        var ui = Find<UI>();
        // Block is a toggle: while on, the attack button and movement are disabled; a second click
        // turns it off and enables both again.
        Click(ui.BlockButton);
        Assert.True(me.Blocking && me.selfAnim.GetBool("Blocking"));
        Assert.False(ui.AttackButton.interactable || me.GetComponent<Controller>().enabled);
        Click(ui.BlockButton);
        Assert.False(me.Blocking);
        Assert.True(ui.AttackButton.interactable && me.GetComponent<Controller>().enabled);
    }

    [Fact]
    public void J19_TakingDamageFillsTheBarFlashesAndKillsAtZero()
    {
        var me = Enter(Properties.Jeff);
        var rival = Rival(new Vector3(5, 0, 5));
        var ui = Find<UI>();
        Hit(me, 25, rival);
        // A 25 damage punch leaves health at 76, and the health bar fill shows 76 of 100, or 0.76.
        Assert.Equal(76, me.health);
        Assert.Equal(0.76f, ui.bar.content.fillAmount, 4);
        // The red flash is fully opaque on the hit and faded to 0 about a second later.
        Assert.Equal(1, ui.redScreen.alpha);
        Run(1);
        Assert.Equal(0, ui.redScreen.alpha);
        Assert.True(me.GetComponent<Animator>().GetBool("Hit"));
        Assert.Equal(me.AttackSound, me.GetComponent<AudioSource>().playedClips.Last());
        // A blocked hit sets BlockHit; block is then turned off so the next punch lands.
        Click(ui.BlockButton);
        Hit(me, 25, rival);
        Assert.True(me.GetComponent<Animator>().GetBool("BlockHit"));
        Click(ui.BlockButton);
        // 100 damage with 76 or less health left kills: the joystick and regular screen are hidden
        // and Deaths becomes 1.
        Hit(me, 100, rival);
        Assert.False(Find<RoomManager>().Joystick.activeSelf || ui.RegularScreen.activeSelf);
        Assert.Equal(1, PhotonNetwork.player.customProperties["Deaths"]);
    }

    [Fact]
    public void J20_DeathCountsTheKillLeavesABodyAndRespawns()
    {
        var me = Enter(Properties.Slenderman);
        var rival = Rival(new Vector3(0, 0, 3));
        // The special marks the rival with SlenderSpecial = 1.
        EarnSpecial(me);
        Click(Find<UI>().SpecialButton);
        Assert.Equal(1, rival.customProperties["SlenderSpecial"]);
        Run(3);
        // Dying to the rival's 200 damage punch counts our death and the rival's kill, clears the
        // mark we set, and sends AddScoreText to the rival.
        Hit(me, 200, rival);
        Assert.Equal(1, PhotonNetwork.player.customProperties["Deaths"]);
        Assert.Equal(1, rival.customProperties["Kills"]);
        Assert.Equal(0, rival.customProperties["SlenderSpecial"]);
        Assert.True(Sent("AddScoreText", rival));
        // A frame later our character is replaced by a dead body named DEAD plus the model name,
        // with its own camera and the Dead animation.
        Step();
        Assert.Null(Mine());
        var body = Find<DeadReplacement>();
        Assert.Equal("DEADSlender", body.name);
        Assert.True(body.cam.activeSelf && body.anim.GetBool("Dead"));
        Assert.True(body.GetComponent<Slender>().enabled);
        // Just over three seconds later the body is gone and a new character has spawned, with
        // Kills still 0 and Deaths still 1.
        Run(3);
        Assert.Null(Find<DeadReplacement>());
        Assert.NotNull(Mine());
        Assert.Equal(0, PhotonNetwork.player.customProperties["Kills"]);
        Assert.Equal(1, PhotonNetwork.player.customProperties["Deaths"]);

        // The first punch of the new life reaches the rival, and only one damage RPC is sent to
        // its view; the earlier Hit went to our own view.
        Click(Find<UI>().AttackButton);
        Assert.Single(PhotonNetwork.Sent, s => s.method == "RecieveDamage" && s.view.name == Properties.ShadowEXE);
    }

    [Fact]
    public void J20_DeathTriggerKillsThePlayerWithoutAKiller()
    {
        var me = Enter(Properties.Jeff);
        Rival(new Vector3(5, 0, 5));
        var trigger = Find<DeathTrigger>();
        // The rival's character touching the trigger must not count a death for us.
        trigger.SendMessage("OnTriggerEnter", Object.FindObjectsOfType<Player>().Single(p => p != me).GetComponent<Collider>());
        Assert.Equal(0, PhotonNetwork.player.customProperties["Deaths"]);
        // Our own collider in the trigger kills us without a killer: Deaths rises, no kill is
        // given and no AddScoreText is sent.
        trigger.SendMessage("OnTriggerEnter", me.GetComponent<Collider>());
        Assert.Equal(1, PhotonNetwork.player.customProperties["Deaths"]);
        Assert.Equal(0, PhotonNetwork.player.customProperties["Kills"]);
        Assert.False(Sent("AddScoreText"));
    }

    [Fact]
    public void J21_SpecialShowsTheTauntAndJeffsScreen()
    {
        var me = Enter(Properties.Jeff);
        var ui = Find<UI>();
        var heard = Heard();
        // Before three kills the special button does nothing.
        Click(ui.SpecialButton);
        Assert.False(me.tauntCam.activeSelf);
        EarnSpecial(me);
        Click(ui.SpecialButton);
        // The special switches to the taunt camera, hides the regular and joystick screens, and
        // shows Jeff's special screen and object.
        Assert.True(me.tauntCam.activeSelf && !me.cam.activeSelf && !ui.RegularScreen.activeSelf && !ui.JoystickScreen.activeSelf);
        Assert.True(ui.JeffSpecialScreen.activeSelf && me.Special.gameObject.activeSelf);
        Assert.True(PhotonNetwork.player.customProperties.ContainsKey("Special"));
        // A 50 damage hit during the taunt leaves health at 100.
        Hit(me, 50, PhotonNetwork.player);
        Assert.Equal(100, me.health);
        // Just over three seconds later the normal camera and screens return, while the special
        // screen stays up and the button stays hidden.
        Run(3);
        Assert.True(me.cam.activeSelf && ui.RegularScreen.activeSelf && ui.JoystickScreen.activeSelf);
        Assert.True(ui.JeffSpecialScreen.activeSelf && !ui.SpecialButton.transform.parent.gameObject.activeSelf);
        // Over thirty seconds more and the special ends: the Special property is removed, and
        // other clients hear it set to null.
        Run(32);
        Assert.False(ui.JeffSpecialScreen.activeSelf);
        Assert.False(PhotonNetwork.player.customProperties.ContainsKey("Special"));
        Assert.Contains(heard, h => h.ContainsKey("Special") && h["Special"] == null);
    }

    [Fact]
    public void J21_KnucklesGrowsThenShrinks()
    {
        var me = Enter(Properties.KnucklesEXE);
        var start = me.transform.localScale;
        EarnSpecial(me);
        Click(Find<UI>().SpecialButton);
        // Knuckles' damage rises to 50 when the special starts.
        Assert.Equal(50, me.damage);
        Run(10);
        // About ten seconds in, the character is twice its starting scale.
        Assert.Equal(start * 2, me.transform.localScale);
        // About twenty seconds after that, scale and damage of 15 are back to normal.
        Run(20);
        Assert.Equal(start, me.transform.localScale);
        Assert.Equal(15, me.damage);
    }

    [Fact]
    public void J21_SlenderAndShadowMarkTheOthersAndTheMarkedReact()
    {
        var me = Enter(Properties.ShadowEXE);
        var rival = Rival(new Vector3(5, 0, 5));
        EarnSpecial(me);
        Click(Find<UI>().SpecialButton);
        // Shadow's special sets ShadowSpecial = 1 on the rival, and it is cleared to 0 after about
        // thirty seconds.
        Assert.Equal(1, rival.customProperties["ShadowSpecial"]);
        Run(30);
        Assert.Equal(0, rival.customProperties["ShadowSpecial"]);

        var touchpad = Find<UI>().TouchP;
        // Being marked by Shadow inverts our touchpad, and clearing the mark restores it.
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "ShadowSpecial", 1 } });
        Assert.True(touchpad.Invert);
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "ShadowSpecial", 0 } });
        Assert.False(touchpad.Invert);
        var noise = me.cam.GetComponent<NoiseAndScratches>();
        // Being marked by Slender enables the noise effect on our camera, and clearing the mark
        // disables it.
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "SlenderSpecial", 1 } });
        Assert.True(noise.enabled);
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "SlenderSpecial", 0 } });
        Assert.False(noise.enabled);
    }

    [Fact]
    public void J21_VincentHidesHisBodyBehindParticles()
    {
        var me = Enter(Properties.Vincent);
        var vincent = me.GetComponent<Vincent>();
        var heard = Heard();
        EarnSpecial(me);
        Click(Find<UI>().SpecialButton);
        // The Vincent special RPC is buffered, so players who join later also get it.
        Assert.True(Sent("VincentSpecial", PhotonTargets.AllBuffered));
        // About two seconds in, the particles are shown and every body part is hidden.
        Run(2.2f);
        Assert.True(vincent.Particles.activeSelf);
        Assert.All(vincent.body, b => Assert.False(b.activeSelf));
        // About thirty seconds later the body returns, and Special is cleared for other clients.
        Run(30);
        Assert.False(vincent.Particles.activeSelf);
        Assert.All(vincent.body, b => Assert.True(b.activeSelf));
        Assert.Contains(heard, h => h.ContainsKey("Special") && h["Special"] == null);

        // A rival Vincent's special runs its timer here too, and leaves our own Special alone.
        Rival(new Vector3(5, 0, 5), Properties.Vincent);
        // Our Special is set before the rival's special runs.
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Special", 1 } });
        // The rival Vincent is the one copy not owned by us, and its special is received locally.
        Object.FindObjectsOfType<Vincent>().Single(v => !v.photonView.isMine).photonView.RPC("VincentSpecial", PhotonTargets.All);
        // Past the whole duration, our Special is still set.
        Run(32.2f);
        Assert.True(PhotonNetwork.player.customProperties.ContainsKey("Special"));
    }

    [Fact]
    public void J21_SonicSpeedsUpAndSlowsTheOthers()
    {
        var me = Enter(Properties.SonicEXE);
        var rival = Rival(new Vector3(5, 0, 5));
        var controller = me.GetComponent<Controller>();
        EarnSpecial(me);
        Click(Find<UI>().SpecialButton);
        // Sonic's special raises walk speed to 0.15 and run speed to 0.26, and marks the rival
        // with SonicSpecial = 1.
        Assert.Equal(0.15f, controller.Speed, 4);
        Assert.Equal(0.26f, controller.RunSpeed, 4);
        Assert.Equal(1, rival.customProperties["SonicSpecial"]);
        Run(30);
        // About thirty seconds later walk speed is back to 0.1 and the rival's mark is cleared.
        Assert.Equal(0.1f, controller.Speed, 4);
        Assert.Equal(0, rival.customProperties["SonicSpecial"]);

        // Being marked by Sonic halves our walk speed from 0.1 to 0.05, and clearing the mark
        // restores 0.1.
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "SonicSpecial", 1 } });
        Assert.Equal(0.05f, controller.Speed, 4);
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "SonicSpecial", 0 } });
        Assert.Equal(0.1f, controller.Speed, 4);
    }

    [Fact]
    public void J22_SavedColoursAreBroadcastAndAppliedButNotToDeadArms()
    {
        Own("JBlue");
        // Owning and saving a blue Jeff: on spawn the colour is sent as a buffered RPC and applied
        // to the hoodie at material index 1 and to the right arm.
        ZPlayerPrefs.SetString("Jeff", "Blue");
        var me = Enter(Properties.Jeff);
        var jeff = me.GetComponent<Jeff>();
        Assert.True(Sent("UpdateColor", PhotonTargets.AllBuffered));
        Assert.Same(jeff.BlueHoodie, jeff.MAT.materials[1]);
        Assert.Same(jeff.BlueHoodie, jeff.RightArm.materials[0]);
        // Material index 0, the body, keeps its own material.
        Assert.Equal("Body0", jeff.MAT.materials[0].name);

        // After a Space press and one frame, the hoodie at index 1 is orange.
        Engine.PressKey(KeyCode.Space);
        Step();
        Assert.Same(jeff.OrangeHoodie, jeff.MAT.materials[1]);

        // A dead Sonic body sends its saved black colour: index 3 of its material changes, while
        // its arm material stays null.
        var dead = PhotonNetwork.Instantiate("DEAD" + Properties.SonicEXE, Vector3.zero, Quaternion.identity, 0).GetComponent<Sonic>();
        ZPlayerPrefs.SetString("Sonic.EXE", "Black");
        dead.SendSavedColor();
        Assert.Same(dead.black, dead.MAT.materials[3]);
        Assert.Null(dead.Larm.material);
    }

    [Fact]
    public void J23_ChatAddsANameAndMessageLineAndIgnoresEmptyOnes()
    {
        PhotonNetwork.playerName = "Wolf";
        Enter(Properties.Jeff);
        var ui = Find<UI>();
        // The number of views owned by us is counted before sending, to check that chat makes no
        // network object.
        int ours = Object.FindObjectsOfType<PhotonView>().Count(v => v.ownerId == PhotonNetwork.player.ID);
        ui.chatField.text = "hello";
        // A message that is sent empties the field and adds one line of name, colon and text.
        ui.CC("hello");
        // Each client adds the line itself: no object of ours, which every client would copy, is made for it.
        Assert.Equal(ours, Object.FindObjectsOfType<PhotonView>().Count(v => v.ownerId == PhotonNetwork.player.ID));
        Assert.Equal("", ui.chatField.text);
        ui.chatField.text = "typing";
        // An empty message is ignored and leaves what is typed in the field.
        ui.CC("");
        Assert.Equal("typing", ui.chatField.text);
        Assert.Equal(new[] { "Wolf:hello" }, ui.Chat.GetComponentsInChildren<Text>().Select(t => t.text));
    }

    [Fact]
    public void J24_BeadsShowTheCharactersLevel()
    {
        // Jeff at level 4: beads for levels 2 and 4 show, 6 and 8 do not, and the bead state is
        // sent buffered.
        ZPlayerPrefs.SetInt("JeffLevel", 4);
        var beads = Enter(Properties.Jeff).GetComponent<Beads>();
        Assert.True(Sent("LoadBeads", PhotonTargets.AllBuffered));
        Assert.True(beads.Beads2.activeSelf && beads.Beads4.activeSelf);
        Assert.False(beads.Beads6.activeSelf || beads.Beads8.activeSelf);
    }

    [Fact]
    public void J26_SmallBehavioursDoTheirOneThing()
    {
        var me = Enter(Properties.Jeff);
        Rival(new Vector3(5, 0, 5));
        // Only one DontShow exists, and it belongs to the rival's character, not ours.
        Assert.False(Assert.Single(Object.FindObjectsOfType<DontShow>()).pv.isMine);
        Assert.Contains(Object.FindObjectsOfType<DestroyOverTime>(), d => d.name == "JeffSpawnParticles");
        // The spawn particles are destroyed within about two seconds.
        Run(2);
        Assert.DoesNotContain(Object.FindObjectsOfType<DestroyOverTime>(), d => d.name == "JeffSpawnParticles");

        var trigger = Find<Trigger>();
        // Our collider entering the trigger turns its TV object on.
        trigger.SendMessage("OnTriggerEnter", me.GetComponent<Collider>());
        Assert.True(trigger.tvTrigger.activeSelf);

        // A Special object shown from elsewhere is hidden again within about three seconds.
        me.Special.gameObject.SetActive(true);
        Run(3);
        Assert.False(me.Special.gameObject.activeSelf);
    }

    [Fact]
    public void J27_SpaceSendsItselfOneHundredDamage()
    {
        // With one health power-up Slender starts at 150; a Space press and one frame leave health
        // at 54.
        DBManager.SetPlayerData("health", new SimpleJSON.JSONData(1));
        var me = Enter(Properties.Slenderman);
        Engine.PressKey(KeyCode.Space);
        Step();
        Assert.Equal(54, me.health);
    }
}
