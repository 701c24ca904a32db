/*
 * Shows a level-up screen and pays a reward once after a level-up. Start checks a static flag on
 * Experience. If it is set, the code clears it, reads the current character's saved level,
 * activates the screen with that number and adds Spirits and Souls through DBManager. Rewards rise
 * in four tiers, so later levels pay more.
 */
using UnityEngine;
using SIS;

public class LeveledUpScreens : MonoBehaviour {

    /// <summary>
    /// Screen N is activated only when the saved level is exactly N, and this class never
    /// deactivates any of them.
    /// </summary>
    public GameObject Level1Screen;
    public GameObject Level2Screen;
    public GameObject Level3Screen;
    public GameObject Level4Screen;
    public GameObject Level5Screen;
    public GameObject Level6Screen;
    public GameObject Level7Screen;
    public GameObject Level8Screen;
    public GameObject Level9Screen;
    public GameObject Level10Screen;
    public GameObject Level11Screen;
    public GameObject Level12Screen;
    public GameObject Level13Screen;
    public GameObject Level14Screen;
    public GameObject Level15Screen;
    public GameObject Level16Screen;
    public GameObject Level17Screen;
    public GameObject Level18Screen;
    public GameObject Level19Screen;
    public GameObject Level20Screen;
    public GameObject Level21Screen;

    /// <summary>
    /// Runs once when the component first starts, so a flag set afterwards is not handled until
    /// another instance starts.
    /// </summary>
    void Start()
    {
        CheckLeveledUp();
    }

    private void CheckLeveledUp()
    {
        if (Experience.LeveledUp)
        {
            // The flag is cleared before the switch, so each flag grants at most one reward, and
            // it is cleared even when the level matches no case.
            Experience.LeveledUp = false;
            // The key joins the saved character name with "Level", so a character saved as "Jeff"
            // reads "JeffLevel".
            string characterName = ZPlayerPrefs.GetString("Character");

            // Levels outside 1 to 21 match no case, so no screen is shown and no funds are added.
            switch (ZPlayerPrefs.GetInt(characterName + "Level"))
            {

                // Levels 1 to 7 each add 10 Spirits and 3 Souls.
                case 1:
                    Level1Screen.SetActive(true);
                    // Every case adds Spirits before Souls, passing the currency name and amount
                    // to DBManager.IncreaseFunds.
                    DBManager.IncreaseFunds("Spirits", 10);
                    DBManager.IncreaseFunds("Souls", 3);
                    break;
                case 2:
                    Level2Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 10);
                    DBManager.IncreaseFunds("Souls", 3);
                    break;
                case 3:
                    Level3Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 10);
                    DBManager.IncreaseFunds("Souls", 3);
                    break;
                case 4:
                    Level4Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 10);
                    DBManager.IncreaseFunds("Souls", 3);
                    break;
                case 5:
                    Level5Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 10);
                    DBManager.IncreaseFunds("Souls", 3);
                    break;
                case 6:
                    Level6Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 10);
                    DBManager.IncreaseFunds("Souls", 3);
                    break;
                case 7:
                    Level7Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 10);
                    DBManager.IncreaseFunds("Souls", 3);
                    break;
                // Levels 8 to 13 each add 12 Spirits and 5 Souls.
                case 8:
                    Level8Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 12);
                    DBManager.IncreaseFunds("Souls", 5);
                    break;
                case 9:
                    Level9Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 12);
                    DBManager.IncreaseFunds("Souls", 5);
                    break;
                case 10:
                    Level10Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 12);
                    DBManager.IncreaseFunds("Souls", 5);
                    break;
                case 11:
                    Level11Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 12);
                    DBManager.IncreaseFunds("Souls", 5);
                    break;
                case 12:
                    Level12Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 12);
                    DBManager.IncreaseFunds("Souls", 5);
                    break;
                case 13:
                    Level13Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 12);
                    DBManager.IncreaseFunds("Souls", 5);
                    break;
                // Levels 14 to 18 each add 15 Spirits and 7 Souls.
                case 14:
                    Level14Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 15);
                    DBManager.IncreaseFunds("Souls", 7);
                    break;
                case 15:
                    Level15Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 15);
                    DBManager.IncreaseFunds("Souls", 7);
                    break;
                case 16:
                    Level16Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 15);
                    DBManager.IncreaseFunds("Souls", 7);
                    break;
                case 17:
                    Level17Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 15);
                    DBManager.IncreaseFunds("Souls", 7);
                    break;
                case 18:
                    Level18Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 15);
                    DBManager.IncreaseFunds("Souls", 7);
                    break;
                // Levels 19 to 21 each add 100 Spirits and 15 Souls. Across all 21 level-ups, the
                // tiers add 7×10+6×12+5×15+3×100 = 517 Spirits and 7×3+6×5+5×7+3×15 = 131 Souls.
                case 19:
                    Level19Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 100);
                    DBManager.IncreaseFunds("Souls", 15);
                    break;
                case 20:
                    Level20Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 100);
                    DBManager.IncreaseFunds("Souls", 15);
                    break;
                case 21:
                    Level21Screen.SetActive(true);
                    DBManager.IncreaseFunds("Spirits", 100);
                    DBManager.IncreaseFunds("Souls", 15);
                    break;
            }
        }
    }
}
