/*
 * Drives the in-game HUD: chat, currency labels, power-up icons, the running toggle and screen
 * fades. CC sends chat as an RPC to all players, and ChatSend adds the line on each client. The
 * power-up icons follow the hasDEF, hasDMG and hasHEALTH flags of the RoomManager found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class UI : Photon.MonoBehaviour, UnityEngine.EventSystems.IEventSystemHandler {

    public CnControls.Touchpad TouchP;
	public Button AttackButton, BlockButton, SpecialButton, RunBttn;
    [HideInInspector]
    public BarScript bar;
    [HideInInspector]
    public Player player;
    RoomManager rm;
    public PhotonView pv;
    public Slider slider;
    public InputField chatField;
    public Transform Chat, Feed, NamePanel;
    public Image redScreen, blk;
    public Text NewPlayerText, ScoreText, SoulsTxt, SpiritsTxt, Souls2, Spirits2;
	public GameObject RegularScreen, PauseScreen, JoystickScreen, JeffSpecialScreen, EndScreen, KillPoint, Reward;
    public Image[] HealthIMGS, DMGIMGS, DEFIMGS;
  
    private void Awake()
    {
        // The scene is searched only if bar is still null, so a value set before Awake is kept.
        if (bar == null)
        {
            bar = FindObjectOfType<BarScript>();
        }
        rm = FindObjectOfType<RoomManager>();

        // blk is switched on and faded to alpha 0 over 0.01 seconds, so it is active but
        // effectively invisible.
        blk.gameObject.SetActive(true);
        blk.CrossFadeAlpha(0, 0.01f, false);
    }

    [PunRPC]
    void ChatSend(string msg, string playerName)
    {
        // Null or empty messages add no line. The input field is cleared on every client that
        // receives a message, not only on the sender's.
        if (!string.IsNullOrEmpty(msg))
        {
            // Needs a ChatText prefab under Resources with a Text component. The prefab is
            // parented to Chat and its scale reset to one.
            GameObject line = Instantiate(Resources.Load<GameObject>("ChatText"), Chat.position, Quaternion.identity);
            line.transform.SetParent(Chat);
            line.transform.localScale = Vector3.one;
            line.GetComponent<Text>().text = playerName + ":" + msg;
            chatField.text = string.Empty;
        }
    }

    public void UpdateCurrency()
    {
        SoulsTxt.text = SIS.DBManager.GetFunds("Souls").ToString();
        SpiritsTxt.text = SIS.DBManager.GetFunds("Spirits").ToString();
        Souls2.text = SIS.DBManager.GetFunds("Souls").ToString();
        Spirits2.text = SIS.DBManager.GetFunds("Spirits").ToString();
    }

    /// <summary>
    /// Shows or hides each icon group to match the RoomManager's current flags, so it must be
    /// called again after a flag changes.
    /// </summary>
    public void PWR()
    {
        if (rm.hasDEF)
        {
            foreach(Image img in DEFIMGS)
            { img.gameObject.SetActive(true); }
        }
        else
        {
            foreach(Image img in DEFIMGS)
            { img.gameObject.SetActive(false); }
        }
        if (rm.hasDMG)
        {
            foreach (Image img in DMGIMGS)
            { img.gameObject.SetActive(true); }
        }
        else
        {
            foreach (Image img in DMGIMGS)
            { img.gameObject.SetActive(false); }

        }
        if (rm.hasHEALTH)
        {
            foreach (Image img in HealthIMGS)
            { img.gameObject.SetActive(true); }
        }
        else
        {
            foreach (Image img in HealthIMGS)
            { img.gameObject.SetActive(false); }
        }
    }

    public void Run(UnityEngine.EventSystems.BaseEventData b)
    {
        player.Running = true; JoystickScreen.SetActive(false);
    }

    public void NotRun(UnityEngine.EventSystems.BaseEventData b)
    {
        player.Running = false; JoystickScreen.SetActive(true);
    }

    public void CC(string msg)
    {
        // The target is All, which includes the sender, so the sender's own line also arrives
        // through ChatSend.
        photonView.RPC("ChatSend", PhotonTargets.All, msg, PhotonNetwork.playerName);
    }

    public void Fade()
    {
        // Alpha jumps to 1 and then fades to 0 over one second.
        redScreen.canvasRenderer.SetAlpha(1);
        redScreen.CrossFadeAlpha(0, 1, false);
    }

    public void Reset()
    {
        redScreen.CrossFadeAlpha(0, 0.01f, false);
    }
}
