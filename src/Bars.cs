/*
 * Shows experience progress for six characters and for the currently selected one. It reads each
 * character's XP and level from ZPlayerPrefs and turns the level into a cap with
 * Experience.MaxExperience. UpdateCharacterBars copies the stored values into the backing fields
 * and writes "xp/cap" labels. It then re-assigns the six characters' fields through their
 * properties, so each setter clamps the value and pushes it into its BarScript. UpdateCurrentBar
 * does the same for the character named by the "Character" key, and also picks which of four clan
 * objects is active from that character's level. Both paths read the static Experience.instance
 * field directly, so that singleton must already have been set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bars : MonoBehaviour {

    public Text SlenderXPText;
    public Text SonicXPText;
    public Text JeffXPText;
    public Text VincentXPText;
    public Text ShadowXPText;
    public Text KnucklesXPText;
    public Text CurrentXPText;

    public BarScript SlenderXPBar;
    public BarScript SonicBar;
    public BarScript JeffBar;
    public BarScript VincentBar;
    public BarScript ShadowBar;
    public BarScript KnucklesBar;
    public BarScript CurrentBar;

    public GameObject ScorpionClan;
    public GameObject DragonClan;
    public GameObject WolfClan;
    public GameObject GodClan;

    /// <summary>
    /// These backing fields are hidden in the Inspector but stay public. UpdateValues and
    /// UpdateCurrentBar write them raw, and the C/M properties below write them again, clamped.
    /// </summary>
    [HideInInspector]
    public float SlenderVal;
    [HideInInspector]
    public float SlenderMaxVal;
    [HideInInspector]
    public float JeffVal;
    [HideInInspector]
    public float JeffMaxVal;
    [HideInInspector]
    public float SonicVal;
    [HideInInspector]
    public float SonicMaxVal;
    [HideInInspector]
    public float VincentVal;
    [HideInInspector]
    public float VincentMaxVal;
    [HideInInspector]
    public float KnucklesVal;
    [HideInInspector]
    public float KnucklesMaxVal;
    [HideInInspector]
    public float ShadowVal;
    [HideInInspector]
    public float ShadowMaxVal;
    [HideInInspector]
    public float currentVal;
    [HideInInspector]
    public float maxVal;

    void Start()
    {
        
    }

    /// <summary>
    /// Order matters here: Initialize reads the fields that UpdateValues has just filled, so
    /// calling it first would push stale values into the bars.
    /// </summary>
    public void UpdateCharacterBars()
    {
        UpdateValues();
        UpdateText();
        Initialize();
    }

    void UpdateValues()
    {

        // Each key is the character name followed by "CurrentXP" or "Level", the same scheme that
        // Experience.GainXP writes.
        SlenderVal = ZPlayerPrefs.GetInt("SlenderCurrentXP");
        SlenderMaxVal = Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("SlenderLevel"));
        JeffVal = ZPlayerPrefs.GetInt("JeffCurrentXP");
        JeffMaxVal = Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("JeffLevel"));
        VincentVal = ZPlayerPrefs.GetInt("VincentCurrentXP");
        VincentMaxVal = Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("VincentLevel"));
        ShadowVal = ZPlayerPrefs.GetInt("Shadow.EXECurrentXP");
        ShadowMaxVal = Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("Shadow.EXELevel"));
        KnucklesVal = ZPlayerPrefs.GetInt("Knuckles.EXECurrentXP");
        KnucklesMaxVal = Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("Knuckles.EXELevel"));
        SonicVal = ZPlayerPrefs.GetInt("Sonic.EXECurrentXP");
        SonicMaxVal = Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("Sonic.EXELevel"));

    }

    void UpdateText()
    {
        // Labels come straight from the stored values, not from the clamped fields. A stored XP
        // above the cap shows as is, e.g. "70/66", while the bar stops at 66.
        SlenderXPText.text = ZPlayerPrefs.GetInt("SlenderCurrentXP").ToString() + "/" + Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("SlenderLevel")).ToString();
        JeffXPText.text = ZPlayerPrefs.GetInt("JeffCurrentXP").ToString() + "/" + Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("JeffLevel"));
        SonicXPText.text = ZPlayerPrefs.GetInt("Sonic.EXECurrentXP").ToString() + "/" + Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("Sonic.EXELevel"));
        VincentXPText.text = ZPlayerPrefs.GetInt("VincentCurrentXP").ToString() + "/" + Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("VincentLevel"));
        ShadowXPText.text = ZPlayerPrefs.GetInt("Shadow.EXECurrentXP").ToString() + "/" + Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("Shadow.EXELevel"));
        KnucklesXPText.text = ZPlayerPrefs.GetInt("Knuckles.EXECurrentXP").ToString() + "/" + Experience.instance.MaxExperience(ZPlayerPrefs.GetInt("Knuckles.EXELevel"));
    }

    /// <summary>
    /// Re-assigns the current bar's fields through their properties. MaxVal's getter already
    /// returns the new maxVal, so CurrentVal clamps against the new cap.
    /// </summary>
    void Init()
    {
        CurrentVal = currentVal;
        MaxVal = maxVal;
    }
    public void UpdateCurrentBar()
    {
        // The "Character" key holds the selected name, which prefixes that character's Level and
        // CurrentXP keys.
        string currentChar = ZPlayerPrefs.GetString("Character");
        int level = ZPlayerPrefs.GetInt(currentChar + "Level");
        CurrentXPText.text = ZPlayerPrefs.GetInt(currentChar + "CurrentXP").ToString() + "/" + Experience.instance.MaxExperience(level).ToString();
        currentVal = ZPlayerPrefs.GetInt(currentChar + "CurrentXP");
        maxVal = Experience.instance.MaxExperience(level);
        // Clan by level: 1–7 Scorpion, 8–13 Dragon, 14–18 Wolf, 19 and up God. For example, level
        // 13 shows only DragonClan. Level 0 or below matches no branch, so the clan objects keep
        // whatever state they had.
        if (level > 0 && level <= 7)
        {
            ScorpionClan.SetActive(true);
            WolfClan.SetActive(false);
            GodClan.SetActive(false);
            DragonClan.SetActive(false);
        }
        else if (level > 7 && level <= 13)
        {
            ScorpionClan.SetActive(false);
            WolfClan.SetActive(false);
            GodClan.SetActive(false);
            DragonClan.SetActive(true);
        }
        else if (level > 13 && level <= 18)
        {
            ScorpionClan.SetActive(false);
            WolfClan.SetActive(true);
            GodClan.SetActive(false);
            DragonClan.SetActive(false);
        }
        else if (level > 18)
        {
            ScorpionClan.SetActive(false);
            WolfClan.SetActive(false);
            GodClan.SetActive(true);
            DragonClan.SetActive(false);

        }
        // Init runs last because it needs the currentVal and maxVal assigned just above.
        Init();
    }

    /// <summary>
    /// Caps and values are re-assigned through the properties so that each BarScript receives both.
    /// UpdateValues has already stored the new caps in the fields, so each C setter clamps against
    /// the right maximum whichever of the pair is assigned first.
    /// </summary>
    public void Initialize()
    {

        SlenderM = SlenderMaxVal;
        SlenderC = SlenderVal;
        JeffM = JeffMaxVal;
        JeffC = JeffVal;
        VincentM = VincentMaxVal;
        VincentC = VincentVal;
        KnucklesC = KnucklesVal;
        KnucklesM = KnucklesMaxVal;
        ShadowC = ShadowVal;
        ShadowM = ShadowMaxVal;
        SonicC = SonicVal;
        SonicM = SonicMaxVal;

    }

    /// <summary>
    /// The setter clamps XP into 0..SlenderM and mirrors it into the bar. With a cap of 66, for
    /// example, 80 becomes 66 and -5 becomes 0.
    /// </summary>
    public float SlenderC { //xp
        get
        {
            return SlenderVal;
        }
        set
        {
            SlenderVal = Mathf.Clamp(value, 0, SlenderM);
            SlenderXPBar.Value = SlenderVal;
        }
    }

    /// <summary>
    /// The setter only stores the cap and forwards it to the bar. It does not re-clamp the current
    /// value, so when both change, set the cap before the value.
    /// </summary>
    public float SlenderM { // max xp
        get
        {
            return SlenderMaxVal;
        }
        set
        {
            SlenderMaxVal = value;
            SlenderXPBar.MaxValue = SlenderMaxVal;
        }
    }

    /// <summary>
    /// Same clamp-and-forward pattern as SlenderC, against JeffM and JeffBar.
    /// </summary>
    public float JeffC { //xp
        get
        {
            return JeffVal;
        }
        set
        {
            JeffVal = Mathf.Clamp(value, 0, JeffM);
            JeffBar.Value = JeffVal;
        }
    }

    public float JeffM { // max xp
        get
        {
            return JeffMaxVal;
        }
        set
        {
            JeffMaxVal = value;
            JeffBar.MaxValue = JeffMaxVal;
        }
    }

    public float VincentC { //xp
        get
        {
            return VincentVal;
        }
        set
        {
            VincentVal = Mathf.Clamp(value, 0, VincentM);
            VincentBar.Value = VincentVal;
        }
    }

    public float VincentM { // max xp
        get
        {
            return VincentMaxVal;
        }
        set
        {
            VincentMaxVal = value;
            VincentBar.MaxValue = VincentMaxVal;
        }
    }

    public float SonicC { //xp
        get
        {
            return SonicVal;
        }
        set
        {
            SonicVal = Mathf.Clamp(value, 0, SonicM);
            SonicBar.Value = SonicVal;
        }
    }

    public float SonicM { // max xp
        get
        {
            return SonicMaxVal;
        }
        set
        {
            SonicMaxVal = value;
            SonicBar.MaxValue = SonicMaxVal;
        }
    }

    public float KnucklesC { //xp
        get
        {
            return KnucklesVal;
        }
        set
        {
            KnucklesVal = Mathf.Clamp(value, 0, KnucklesM);
            KnucklesBar.Value = KnucklesVal;
        }
    }

    public float KnucklesM { // max xp
        get
        {
            return KnucklesMaxVal;
        }
        set
        {
            KnucklesMaxVal = value;
            KnucklesBar.MaxValue = KnucklesMaxVal;
        }
    }

    public float ShadowC { //xp
        get
        {
            return ShadowVal;
        }
        set
        {
            ShadowVal = Mathf.Clamp(value, 0, ShadowM);
            ShadowBar.Value = ShadowVal;
        }
    }

    public float ShadowM { // max xp
        get
        {
            return ShadowMaxVal;
        }
        set
        {
            ShadowMaxVal = value;
            ShadowBar.MaxValue = ShadowMaxVal;
        }
    }

    /// <summary>
    /// Clamps against MaxVal, the cap of the character named by the "Character" key, and drives
    /// CurrentBar.
    /// </summary>
    public float CurrentVal { //xp
        get
        {
            return currentVal;
        }
        set
        {
            currentVal = Mathf.Clamp(value, 0, MaxVal);
            CurrentBar.Value = currentVal;
        }
    }

    /// <summary>
    /// Stores the selected character's cap and forwards it to CurrentBar.
    /// </summary>
    public float MaxVal { // max xp
        get
        {
            return maxVal;
        }
        set
        {
            maxVal = value;
            CurrentBar.MaxValue = maxVal;
        }
    }

}
