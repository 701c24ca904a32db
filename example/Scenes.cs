/*
 * Builds each scene's objects by name when Engine raises SceneLoaded. It also registers prefab
 * factories in Resources.Prefabs under each character name, "DEAD" plus the name, and the name
 * plus "SpawnParticles". A scene root is built while inactive, its components get their explicit
 * settings, and Fill then uses reflection to give each remaining empty public field a placeholder.
 * The root is switched on last. Characters are built the same way, but stay inactive until
 * PhotonNetwork.InstantiateFor assigns their view and activates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs that the engine would load, built from placeholder objects: blank
/// materials, clips and cameras, and the components that the scripts look for. No game rule lives
/// here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Room names Woods; Build's default branch turns every scene name other than Intro, MultiMenu
    /// and MainMenu into a room.
    /// </summary>
    public const string Intro = "Intro", MultiMenu = "MultiMenu", MainMenu = "MainMenu", Room = Properties.Woods;
    /// <summary>
    /// Install registers three prefabs per name here; Colour adds a colour component for Jeff,
    /// Slenderman, SonicEXE and Vincent only.
    /// </summary>
    public static readonly string[] Characters = { Properties.Slenderman, Properties.Jeff, Properties.SonicEXE, Properties.ShadowEXE, Properties.KnucklesEXE, Properties.Vincent };
    /// <summary>Each character's own defense, one below what the defense power-up gives it (Player.CheckPWRUPS).</summary>
    public static readonly Dictionary<string, int> Defense = new Dictionary<string, int>
    {
        { Properties.Slenderman, 5 }, { Properties.Jeff, 2 }, { Properties.SonicEXE, 8 }, { Properties.ShadowEXE, 5 }, { Properties.KnucklesEXE, 4 }, { Properties.Vincent, 4 },
    };

    /// <summary>Builds each scene as it loads, and registers the prefabs that the scripts instantiate.</summary>
    public static void Install()
    {
        Engine.SceneLoaded += Build;
        foreach (var c in Characters)
        {
            // A foreach variable is fresh in each iteration, so each factory builds its own
            // character; nothing is built until InstantiateFor calls the entry.
            Resources.Prefabs[c] = () => Character(c);
            Resources.Prefabs["DEAD" + c] = () => DeadBody(c);
            Resources.Prefabs[c + "SpawnParticles"] = () =>
            {
                // Given a PhotonView up front, which InstantiateFor reuses instead of adding one.
                var g = Inactive(c + "SpawnParticles", typeof(PhotonView));
                g.AddComponent<DestroyOverTime>().seconds = 2;
                return g;
            };
        }
        Resources.Prefabs["ChatText"] = () => Inactive("ChatText", typeof(PhotonView), typeof(Text));
    }

    public static void Build(string scene)
    {
        // Kept inactive while built and switched on only at the end, after every field has been
        // set.
        var root = Inactive(scene);
        switch (scene)
        {
            case Intro:
                Child(root, "Splash").AddComponent<IntroWolf>();
                Child(root, "Services").AddComponent<Init>();
                break;
            case MultiMenu:
                // The flag is Fill's active argument: CustomizeScreen's bare GameObject fields
                // start active, while those of the other three start hidden.
                Fill(Child(root, "Menu").AddComponent<MultiplayerMenu>(), false);
                Fill(Child(root, "Customize").AddComponent<CustomizeScreen>(), true);
                Fill(Child(root, "Bars").AddComponent<Bars>(), false);
                Fill(Child(root, "LevelUp").AddComponent<LeveledUpScreens>(), false);
                break;
            case MainMenu:
                var main = Child(root, "Menu").AddComponent<global::MainMenu>();
                Fill(main, false);
                // Fill with false leaves GameObject fields hidden, so the main panel is shown by
                // hand.
                main.maGO.SetActive(true);
                break;
            default:
                BuildRoom(root);
                break;
        }
        root.SetActive(true);
    }

    static void BuildRoom(GameObject root)
    {
        // A box 200 wide and deep and 1 thick, centred 1 below the origin, so it spans y from -1.5
        // to -0.5.
        var ground = Child(root, "Ground").AddComponent<Collider>();
        ground.center = new Vector3(0, -1, 0);
        ground.size = new Vector3(200, 1, 200);
        Child(root, "HealthBar").AddComponent<BarScript>().content = Child(root, "HealthFill").AddComponent<Image>();

        // A scene view: ownerId stays 0, so isMine holds for it only while this client is master.
        // Ids 1 and 2 sit below the 1001 and up that InstantiateFor hands out.
        var manager = Child(root, "RoomManager", true, typeof(PhotonView));
        manager.GetComponent<PhotonView>().viewID = 1;
        var rm = manager.AddComponent<RoomManager>();
        manager.AddComponent<GMDeathMatch>();
        // Fields set by hand before Fill are kept, since Fill skips anything that is not null.
        rm.Joystick = Child(root, "Joystick", false);
        rm.Joystick.AddComponent<UltimateJoystick>().joystickName = "Movement";
        // An inactive row template with Id and Kill text children.
        rm.PlayerIDPanel = Child(root, "PlayerIDPanel", false, typeof(RectTransform));
        Child(rm.PlayerIDPanel, "Id").AddComponent<Text>();
        Child(rm.PlayerIDPanel, "Kill").AddComponent<Text>();
        Fill(rm, false);
        // Shown after Fill, which leaves bare GameObject fields hidden when active is false.
        rm.standbyCam.SetActive(true);
        Fill(Child(root, "Timer").AddComponent<UIDeathMatch>(), true);

        var canvas = Child(root, "UI", true, typeof(PhotonView));
        canvas.GetComponent<PhotonView>().viewID = 2;
        var ui = canvas.AddComponent<UI>();
        ui.TouchP = Child(root, "Touchpad").AddComponent<Touchpad>();
        // Nested under SpecialPanel, so the button's activeInHierarchy also depends on that panel
        // being active.
        ui.SpecialButton = Child(Child(root, "SpecialPanel"), "SpecialButton").AddComponent<Button>();
        Fill(ui, false);
        ui.JoystickScreen.SetActive(true);

        Child(root, "DeathZone").AddComponent<DeathTrigger>();
        Fill(Child(root, "TV").AddComponent<Trigger>(), false);
    }

    /// <summary>A playable character: the owner's copy gets its controls switched on by Player.</summary>
    public static GameObject Character(string c)
    {
        // Inactive until InstantiateFor sets its view's id and owner and activates it.
        var g = Inactive(c, typeof(PhotonView), typeof(Animator), typeof(Rigidbody), typeof(AudioSource));
        g.tag = "Player";
        g.transform.localScale = new Vector3(42, 42, 42);
        var body = g.AddComponent<Collider>();
        // The body box is centred 1 up and 2 tall, so it reaches from the origin at the feet up to
        // 2.
        body.center = new Vector3(0, 1, 0);
        body.size = new Vector3(1, 2, 1);

        var player = g.AddComponent<Player>();
        var controller = g.AddComponent<Controller>();
        var look = g.AddComponent<RotateCamera>();
        player.enabled = controller.enabled = look.enabled = false;
        look.OriginTransform = Child(g, "Pivot").transform;
        look.OriginTransform.localPosition = new Vector3(0, 0.04f, 0);
        // Camera children start hidden.
        player.cam = Child(look.OriginTransform.gameObject, "Camera", false, typeof(Camera));
        player.cam.AddComponent<NoiseAndScratches>().enabled = false;
        player.tauntCam = Child(g, "TauntCamera", false, typeof(Camera));
        player.Special = Child(g, "Special", false).AddComponent<AudioSource>();
        player.Special.gameObject.AddComponent<SpecialSound>().time = 3;
        // Jeff, for example, gets 2.
        player.Defense = Defense[c];
        player.damage = 15;
        player.fireRate = 0.5f;
        player.tauntTime = 3;
        // Filled after the explicit settings, which Fill leaves alone.
        Fill(player, true);
        controller.p = player;
        controller.Speed = 0.1f;
        controller.RunSpeed = 0.2f;
        controller.Rate = 0.5f;
        Fill(controller, true);
        Child(g, "Body").AddComponent<DontShow>().pv = g.GetComponent<PhotonView>();
        Fill(g.AddComponent<Beads>(), false);
        Colour(g, c, false);
        return g;
    }

    /// <summary>The body left where a character died.</summary>
    public static GameObject DeadBody(string c)
    {
        var g = Inactive("DEAD" + c, typeof(PhotonView), typeof(Animator));
        var dead = g.AddComponent<DeadReplacement>();
        dead.seconds = 3;
        dead.anim = g.GetComponent<Animator>();
        Fill(dead, false);
        Colour(g, c, true);
        return g;
    }

    /// <summary>The colour component of the characters that have one, with as many material slots as it indexes.</summary>
    static void Colour(GameObject g, string c, bool dead)
    {
        // Stays null for ShadowEXE and KnucklesEXE, which then get no colour component.
        Photon.MonoBehaviour colour = null;
        switch (c)
        {
            case Properties.Jeff:
                var jeff = g.AddComponent<Jeff>();
                // 13 slots named Body0 to Body12. The colour arrays below have the same length and
                // hold nulls; Fill skips them because the arrays themselves are not null.
                jeff.MAT = Renderer<SkinnedMeshRenderer>(g, "Body", 13);
                jeff.LeftArm = Renderer<MeshRenderer>(g, "LeftArm", 2);
                jeff.BlueMaterials = new Material[13];
                jeff.OrangeMaterials = new Material[13];
                jeff.GreenMaterials = new Material[13];
                // DeadPrefab receives the dead flag, which is true only for bodies built by
                // DeadBody.
                jeff.DeadPrefab = dead;
                colour = jeff;
                break;
            case Properties.Slenderman:
                colour = g.AddComponent<Slender>();
                ((Slender)colour).DeadPrefab = dead;
                break;
            case Properties.SonicEXE:
                var sonic = g.AddComponent<Sonic>();
                // 46 slots named Body0 to Body45.
                sonic.MAT = Renderer<SkinnedMeshRenderer>(g, "Body", 46);
                sonic.RedMats = new Material[46];
                sonic.GreenMats = new Material[46];
                sonic.BlkMats = new Material[46];
                sonic.DeadPrefab = dead;
                colour = sonic;
                break;
            case Properties.Vincent:
                var vincent = g.AddComponent<Vincent>();
                vincent.DeadPrefab = dead;
                // Filled first so body exists as two hidden children, which are then shown; the
                // later Fill finds nothing left empty.
                Fill(vincent, false);
                foreach (var part in vincent.body) part.SetActive(true);
                colour = vincent;
                break;
        }
        if (colour == null) return;
        // Disabled like the Player beside it, then filled with active children.
        colour.enabled = false;
        Fill(colour, true);
    }

    static T Renderer<T>(GameObject parent, string name, int slots) where T : Renderer
    {
        var r = Child(parent, name).AddComponent<T>();
        r.materials = Enumerable.Range(0, slots).Select(i => new Material(name + i)).ToArray();
        return r;
    }

    static GameObject Inactive(string name, params Type[] components)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        foreach (var t in components) g.AddComponent(t);
        return g;
    }

    static GameObject Child(GameObject parent, string name, bool active = true, params Type[] components)
    {
        // SetParent with worldPositionStays false keeps the child's local position at zero under
        // its parent.
        var g = new GameObject(name, components);
        g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Gives each public field left empty, as the scene file would: a blank material or clip, a
    /// child object (active as given), or a child with the engine component or bar; arrays get two.
    /// </summary>
    static void Fill(Component c, bool active)
    {
        // Only public instance fields are considered.
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // && binds before ||, so BarScript qualifies whatever its namespace.
            bool engineComponent = typeof(Component).IsAssignableFrom(t) && (t.Namespace ?? "").StartsWith("UnityEngine") || t == typeof(BarScript);
            // Left as is: any field already set, any marked HideInInspector, and any whose type is
            // none of those listed.
            if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector)) || !(engineComponent || t == typeof(GameObject) || t == typeof(Material) || t == typeof(AudioClip)))
                continue;
            object Make(string name)
            {
                if (t == typeof(Material)) return new Material(name);
                if (t == typeof(AudioClip)) return new AudioClip(name);
                // Only a bare GameObject follows active; a child made to carry a component is
                // always active.
                var child = Child(c.gameObject, name, active || t != typeof(GameObject));
                if (t == typeof(GameObject)) return child;
                // Transform fields get the new child's own transform.
                if (t == typeof(Transform)) return child.transform;
                var made = child.AddComponent(t);
                // A new bar gets its own content image at once.
                if (made is BarScript bar) Fill(bar, true);
                return made;
            }
            // Arrays get two items named after the field plus 0 and 1, e.g. HealthIMGS0 and
            // HealthIMGS1.
            if (!f.FieldType.IsArray) { f.SetValue(c, Make(f.Name)); continue; }
            var items = Array.CreateInstance(t, 2);
            for (int i = 0; i < 2; i++) items.SetValue(Make(f.Name + i), i);
            f.SetValue(c, items);
        }
    }
}
