using System.Collections.Generic;
using System.Linq;
using AdColony;
using SIS;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Object = UnityEngine.Object;

// The engine and room stand-ins hold static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, room client and store, with the example's scenes.</summary>
public abstract class GameTest
{
    protected const float Frame = 0.1f;
    static readonly List<string> owned = new List<string>();

    static GameTest() { Scenes.Install(); }

    protected GameTest()
    {
        Engine.Reset();
        PhotonNetwork.NewClient();
        Ads.OnRequestInterstitial = null;
        Ads.OnRequestInterstitialFailed = null;
        Ads.OnRewardGranted = null;
        Ads.Shown.Clear();
        Vungle.PlayRequests.Clear();
        Experience.LeveledUp = false;
        GMBASE.ended = false;
        foreach (var id in owned) DBManager.SetPurchased(id, false);
        owned.Clear();
    }

    protected static void Own(string id)
    {
        owned.Add(id);
        DBManager.SetPurchased(id, true);
    }

    protected static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++) Engine.Step(Frame);
    }

    /// <summary>Steps a little past the given game time.</summary>
    protected static void Run(float seconds) => Step((int)(seconds / Frame) + 2);

    protected static T Find<T>() => Object.FindObjectOfType<T>();

    /// <summary>The character chosen and the arena entered from the multiplayer menu, its room made as master, with the character spawned and started.</summary>
    protected static Player Enter(string character, string arena = Scenes.Room)
    {
        Engine.LoadScene(Scenes.MultiMenu);
        var menu = Find<MultiplayerMenu>();
        menu.ChooseCharacter(character);
        menu.GoToArena(arena);
        Step(6);
        return Mine();
    }

    /// <summary>A touch's click on the button.</summary>
    protected static void Click(UnityEngine.UI.Button button) => button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData());

    /// <summary>Three kills in this life, each reported by the killed player's client: the special is earned.</summary>
    protected static void EarnSpecial(Player me)
    {
        for (int i = 0; i < 3; i++) me.photonView.RPC("AddScoreText", PhotonNetwork.player);
    }

    protected static Player Mine() => Object.FindObjectsOfType<Player>().FirstOrDefault(p => p.photonView.isMine);

    /// <summary>A second player, whose character stands at the given place.</summary>
    protected static PhotonPlayer Rival(Vector3 at, string character = Properties.ShadowEXE)
    {
        var rival = PhotonNetwork.AddPlayer("Rival");
        PhotonNetwork.InstantiateFor(rival, character, at, Quaternion.identity);
        rival.SetCustomProperties(new Hashtable { { "Kills", 0 }, { "Deaths", 0 }, { "SlenderSpecial", 0 }, { "ShadowSpecial", 0 }, { "SonicSpecial", 0 } });
        return rival;
    }

    /// <summary>A punch that arrives from another player's client.</summary>
    protected static void Hit(Player target, float damage, PhotonPlayer from) =>
        target.photonView.RPC("RecieveDamage", PhotonTargets.All, damage, from);

    /// <summary>The local player's property changes as another client hears of them.</summary>
    protected static List<Hashtable> Heard()
    {
        var heard = new List<Hashtable>();
        new GameObject("OtherClient").AddComponent<OtherClient>().heard = heard;
        return heard;
    }

    class OtherClient : MonoBehaviour
    {
        public List<Hashtable> heard;

        void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
        {
            if (playerAndUpdatedProps[0] == PhotonNetwork.player) heard.Add((Hashtable)playerAndUpdatedProps[1]);
        }
    }

    protected static bool Sent(string method, object target = null) =>
        PhotonNetwork.Sent.Any(s => s.method == method && (target == null || Equals(s.target, target)));
}
