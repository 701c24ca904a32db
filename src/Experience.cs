/*
 * Keeps character progression. A singleton, found or created lazily and kept across scene loads,
 * turns kill counts into XP and levels into XP caps. GainXP reads the selected character's level
 * and XP from ZPlayerPrefs and adds KillExperience for the kills. When the total reaches
 * MaxExperience for that level, it resets XP to 0, raises the level and sets the static LeveledUp
 * flag.
 */
using UnityEngine;

public class Experience : MonoBehaviour {

    public static Experience instance;
    public static bool LeveledUp;

    /// <summary>
    /// Searches the scene first and only builds a new "Experience" object when none exists. The
    /// result is cached in instance, which Bars reads directly.
    /// </summary>
    public static Experience Instance
    {

        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Experience>();
                if (instance == null)
                {
                    instance = new GameObject("Experience").AddComponent<Experience>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        print("Initialized Experience");
    }

    public void GainXP(int kills)
    {
        string currentChar = ZPlayerPrefs.GetString("Character");
        int level = ZPlayerPrefs.GetInt(currentChar + "Level");
        int currentxp = ZPlayerPrefs.GetInt(currentChar + "CurrentXP");

        currentxp = currentxp + KillExperience(kills);

        // For example, at level 1 (cap 66) with 64 XP and 7 kills, +3 gives 67, which reaches the
        // cap. XP resets to 0 and the level becomes 2; the extra 1 XP is not carried over.
        ZPlayerPrefs.SetInt(currentChar + "CurrentXP", currentxp);

        if (currentxp >= MaxExperience(level))
        {
            print("leveled up");
            LeveledUp = true;
            ZPlayerPrefs.SetInt(currentChar + "CurrentXP", 0);
            ZPlayerPrefs.SetInt(currentChar + "Level", level+1);
        }
    }

    public int KillExperience(int kills)
    {
        int exp = 0;
        // Bands: 1–5 kills give 2, 6–10 give 3, 11–15 give 5, 16–20 give 8, 21–29 give 10, and 30
        // or more give 20. Zero or negative kills give 0.
        if (kills > 0 && kills <= 5)
        {
            exp = 2;
        }else if(kills > 5 && kills <= 10)
        {
            exp = 3;
        }else if(kills > 10 && kills <= 15)
        {
            exp = 5;
        }else if(kills > 15 && kills <= 20)
        {
            exp = 8;
        }else if(kills > 20 && kills <= 29)
        {
            exp = 10;
        }else if(kills >= 30)
        {
            exp = 20;
        }
        return exp;
    }

    public int MaxExperience(int level) {

        int maxExp = 0;
        // Levels 0–21 have caps; any other level leaves maxExp at 0.
        switch(level)
        {
            case 0:
                maxExp = 30;
                break;
            case 1:
                maxExp = 66;
                break;
            case 2:
                maxExp = 98;
                break;
            case 3:
                maxExp = 120;
                break;
            case 4:
                maxExp = 152;
                break;
            case 5:
                maxExp = 184;
                break;
            case 6:
                maxExp = 216;
                break;
            case 7:
                maxExp = 248;
                break;
            case 8:
                maxExp = 270;
                break;
            case 9:
                maxExp = 302;
                break;
            case 10:
                maxExp = 334;
                break;
            case 11:
                maxExp = 366;
                break;
            case 12:
                maxExp = 398;
                break;
            case 13:
                maxExp = 420;
                break;
            case 14:
                maxExp = 452;
                break;
            case 15:
                maxExp = 484;
                break;
            case 16:
                maxExp = 516;
                break;
            case 17:
                maxExp = 548;
                break;
            case 18:
                maxExp = 582;
                break;
            case 19:
                maxExp = 624;
                break;
            case 20:
                maxExp = 666;
                break;
            case 21:
                maxExp = 1000;
                break;
        }
        return maxExp;
       
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    public int ExperienceValue(int i)
    {
        return i;
    }
        
}
