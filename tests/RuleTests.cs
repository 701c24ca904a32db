/*
 * Drives the touch controls with hand-built pointer events and reads the results back from the
 * shared CnInputManager axes, then checks the game's rule tables. The rule tests set state through
 * ZPlayerPrefs, Photon custom properties or a scene load. They then read funds from DBManager or
 * the active flag of UI objects. The tables cover damage by defense and blocking, kill-to-XP
 * tiers, level thresholds, match-end and level-up pay, and clan badges by level.
 */
using CnControls;
using SIS;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>The touch controls (J25), and the tables and tiers that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Theory]
    [InlineData(false, 100f, 1f)]
    [InlineData(true, -12.5f, -0.15625f)]
    [InlineData(true, 12.5f, 0.15625f)]
    public void J25_SensitiveJoystickMapsTheDragThroughItsCurveKeepingTheSign(bool easeCurve, float x, float expected)
    {
        var stick = new GameObject("Stick").AddComponent<SensitiveJoystick>();
        // Both keys have zero tangents, so the curve is 3t²−2t³. The expected 0.15625 is its value
        // at t = 0.25, so a 12.5 drag must normalize to a quarter. The negative case shows the
        // curve is applied to the magnitude and the sign is put back afterwards.
        if (easeCurve) stick.SensitivityCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 0, 0));
        stick.OnDrag(new PointerEventData { position = new Vector2(x, 0) });
        Assert.Equal(expected, CnInputManager.GetAxis("Horizontal"), 5);
        Assert.Equal(0, CnInputManager.GetAxis("Vertical"));
        // Releasing the pointer must zero the axis, whatever the last drag was.
        stick.OnPointerUp(new PointerEventData());
        Assert.Equal(0, CnInputManager.GetAxis("Horizontal"));
    }

    [Fact]
    public void J25_DpadPressesTheAxisUnderThePointerAndReleasesByPointerId()
    {
        var dpad = new GameObject("Dpad").AddComponent<Dpad>();
        DpadAxis Axis(string name, float multiplier, Rect rect)
        {
            var g = new GameObject(name, typeof(RectTransform));
            g.SetActive(false);
            ((RectTransform)g.transform).rect = rect;
            var axis = g.AddComponent<DpadAxis>();
            axis.AxisName = name;
            axis.AxisMultiplier = multiplier;
            g.SetActive(true);
            return axis;
        }
        // Two axes share the name ArrowX with opposite multipliers, so left and right press one
        // axis with opposite signs.
        var left = Axis("ArrowX", -1, new Rect(0, 0, 10, 10));
        dpad.DpadAxis = new[] { left, Axis("ArrowX", 1, new Rect(20, 0, 10, 10)), Axis("Up", 1, new Rect(0, 20, 10, 10)) };
        // The point (25, 5) lies only in the second rect (x 20 to 30), so ArrowX reads +1 and Up
        // stays 0.
        dpad.OnPointerDown(new PointerEventData { position = new Vector2(25, 5), pointerId = 1 });
        Assert.Equal(1, CnInputManager.GetAxis("ArrowX"));
        Assert.Equal(0, CnInputManager.GetAxis("Up"));
        // A release from another pointer id must not free the axis that pointer 1 holds.
        dpad.OnPointerUp(new PointerEventData { pointerId = 2 });
        Assert.Equal(1, CnInputManager.GetAxis("ArrowX"));
        dpad.OnPointerUp(new PointerEventData { pointerId = 1 });
        Assert.Equal(0, CnInputManager.GetAxis("ArrowX"));
        dpad.OnPointerDown(new PointerEventData { position = new Vector2(5, 5), pointerId = 1 });
        Assert.Equal(-1, CnInputManager.GetAxis("ArrowX"));
        // Disabling a pressed axis component clears the value it was driving.
        left.enabled = false;
        Assert.Equal(0, CnInputManager.GetAxis("ArrowX"));
    }

    [Fact]
    public void J25_TouchpadDrivesTheLookAxesInvertedWhenSetAndOnlyWhileEnabled()
    {
        var pad = new GameObject("Touchpad").AddComponent<Touchpad>();
        // The drag delta goes straight to the axes, unscaled: 3 to Horizontal, −2 to Vertical.
        pad.OnDrag(new PointerEventData { delta = new Vector2(3, -2) });
        Assert.Equal(3, CnInputManager.GetAxis("Horizontal"));
        Assert.Equal(-2, CnInputManager.GetAxis("Vertical"));
        pad.Invert = true;
        pad.OnDrag(new PointerEventData { delta = new Vector2(3, -2) });
        Assert.Equal(-3, CnInputManager.GetAxis("Horizontal"));
        pad.OnPointerUp(new PointerEventData());
        Assert.Equal(0, CnInputManager.GetAxis("Vertical"));
        pad.OnDrag(new PointerEventData { delta = new Vector2(3, -2) });
        // The pad is disabled while its drag values are still set, so disabling must zero the
        // axes.
        pad.enabled = false;
        Assert.Equal(0, CnInputManager.GetAxis("Horizontal"));
    }

    /// <summary>
    /// Unblocked, the loss from a 20 hit is 21 minus defense, for example 20 − (9 − 1) = 12 at
    /// defense 9. Blocking cuts it to 1. A Special attacker ignores the block, so it gets the
    /// unblocked table.
    /// </summary>
    [Theory]
    [InlineData(2, false, false, 19)]
    [InlineData(3, false, false, 18)]
    [InlineData(4, false, false, 17)]
    [InlineData(5, false, false, 16)]
    [InlineData(6, false, false, 15)]
    [InlineData(7, false, false, 14)]
    [InlineData(8, false, false, 13)]
    [InlineData(9, false, false, 12)]
    [InlineData(9, true, false, 1)]
    [InlineData(2, true, true, 19)]
    [InlineData(5, true, true, 16)]
    [InlineData(9, true, true, 12)]
    public void DefenseTableAndBlockingRule(int defense, bool blocking, bool specialAttacker, float loss)
    {
        var me = Enter(Properties.Jeff);
        var rival = Rival(new Vector3(5, 0, 5));
        // The rival's custom property "Special" marks it as the special attacker.
        if (specialAttacker) rival.SetCustomProperties(new Hashtable { { "Special", 1 } });
        if (blocking) Click(Find<UI>().BlockButton);
        me.Defense = defense;
        Hit(me, 20, rival);
        Assert.Equal(100 - loss, me.health);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(3, 2)]
    [InlineData(8, 3)]
    [InlineData(12, 5)]
    [InlineData(18, 8)]
    [InlineData(25, 10)]
    [InlineData(30, 20)]
    public void KillExperienceTiers(int kills, int xp)
    {
        ZPlayerPrefs.SetString("Character", Properties.Jeff);
        // Level 21 has a 1000 XP threshold, so even the top tier of 20 stays stored as current XP
        // and does not roll over into a level.
        ZPlayerPrefs.SetInt("JeffLevel", 21);
        Experience.Instance.GainXP(kills);
        Assert.Equal(xp, ZPlayerPrefs.GetInt("JeffCurrentXP"));
    }

    [Theory]
    [InlineData(0, 30)]
    [InlineData(7, 248)]
    [InlineData(13, 420)]
    [InlineData(18, 582)]
    [InlineData(21, 1000)]
    [InlineData(22, 0)]
    public void LevelThresholds(int level, int max) => Assert.Equal(max, Experience.Instance.MaxExperience(level));

    [Theory]
    [InlineData(0, 0, false)]
    [InlineData(5, 1, true)]
    [InlineData(15, 2, true)]
    [InlineData(25, 3, true)]
    public void MatchEndRewardTiers(int kills, int spirits, bool shown)
    {
        Enter(Properties.Jeff);
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Kills", kills } });
        // Setting "End" on the room is what triggers the payout. Zero kills pay nothing and keep
        // the reward panel hidden.
        PhotonNetwork.room.SetCustomProperties(new Hashtable { { "End", 1 } });
        Assert.Equal(spirits, DBManager.GetFunds("Spirits"));
        Assert.Equal(shown, Find<UI>().Reward.activeSelf);
    }

    [Theory]
    [InlineData(0, 0, 0)]
    [InlineData(1, 10, 3)]
    [InlineData(8, 12, 5)]
    [InlineData(14, 15, 7)]
    [InlineData(21, 100, 15)]
    public void LevelUpPayTiers(int level, int spirits, int souls)
    {
        ZPlayerPrefs.SetString("Character", Properties.Jeff);
        ZPlayerPrefs.SetInt("JeffLevel", level);
        // With LeveledUp set, loading the menu scene pays the level's spirits and souls. Step lets
        // that frame run before the funds are read.
        Experience.LeveledUp = true;
        Engine.LoadScene(Scenes.MultiMenu);
        Step();
        Assert.Equal(spirits, DBManager.GetFunds("Spirits"));
        Assert.Equal(souls, DBManager.GetFunds("Souls"));
        // The screen is looked up as a field named "Level{n}Screen". Levels with no such field
        // pass through the null check.
        var screen = typeof(LeveledUpScreens).GetField("Level" + level + "Screen");
        Assert.True(screen == null || ((GameObject)screen.GetValue(Find<LeveledUpScreens>())).activeSelf);
    }

    [Theory]
    [InlineData(0, null)]
    [InlineData(1, "ScorpionClan")]
    [InlineData(8, "DragonClan")]
    [InlineData(14, "WolfClan")]
    [InlineData(19, "GodClan")]
    public void ClanBands(int level, string clan)
    {
        ZPlayerPrefs.SetString("Character", Properties.Jeff);
        ZPlayerPrefs.SetInt("JeffLevel", level);
        // Init reads the level from the prefs before the scene builds the bars.
        Experience.Instance.Init();
        Engine.LoadScene(Scenes.MultiMenu);
        var bars = Find<Bars>();
        bars.UpdateCurrentBar();
        // Exactly one clan object may be active for its band, and none at level 0.
        foreach (var name in new[] { "ScorpionClan", "DragonClan", "WolfClan", "GodClan" })
            Assert.Equal(name == clan, ((GameObject)typeof(Bars).GetField(name).GetValue(bars)).activeSelf);
    }
}
