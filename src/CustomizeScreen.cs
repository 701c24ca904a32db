/*
 * Runs the colour-skin shop for four characters. On enable it subscribes to the IAPManager
 * purchase events and hides the object for each product that DBManager reports as bought. A
 * successful purchase hides the same object, and disabling the screen unsubscribes again. Buy
 * starts a purchase by product id, Equip stores an owned colour under the character's ZPlayerPrefs
 * key, and Default overwrites that key.
 */
using SIS;
using UnityEngine;
using UnityEngine.UI;

public class CustomizeScreen : MonoBehaviour
{

    public GameObject SlenderGreen;
    public GameObject SlenderRed;
    public GameObject SlenderBlue;
    public GameObject JeffOrange;
    public GameObject JeffGreen;
    public GameObject JeffBlue;
    public GameObject VincentGreen;
    public GameObject VincentRed;
    public GameObject VincentBlack;
    public GameObject SonicRed;
    public GameObject SonicBlack;
    public GameObject SonicGreen;

    void OnEnable()
    {
        // Handlers are added here and removed in OnDisable. Re-enabling the screen therefore does
        // not register them twice, and a disabled screen gets no callbacks.
        IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
        IAPManager.purchaseFailedEvent += HandleFailedPurchase;
        // Each owned product hides its object; these ids match those used in Equip and
        // HandleSuccessfulPurchase.
        if (DBManager.isPurchased("SLRed"))
        {
            SlenderRed.SetActive(false);
        }
        if (DBManager.isPurchased("SLBlue"))
        {
            SlenderBlue.SetActive(false);
        }
        if (DBManager.isPurchased("SLGreen"))
        {
            SlenderGreen.SetActive(false);
        }
        if (DBManager.isPurchased("JOrange"))
        {
            JeffOrange.SetActive(false);
        }
        if (DBManager.isPurchased("JBlue"))
        {
            JeffBlue.SetActive(false);
        }
        if (DBManager.isPurchased("JGreen"))
        {
            JeffGreen.SetActive(false);
        }
        if (DBManager.isPurchased("VRed"))
        {
            VincentRed.SetActive(false);
        }
        if (DBManager.isPurchased("VGreen"))
        {
            VincentGreen.SetActive(false);
        }
        if (DBManager.isPurchased("VBlack"))
        {
            VincentBlack.SetActive(false);
        }
        if (DBManager.isPurchased("SXRed"))
        {
            SonicRed.SetActive(false);
        }
        if (DBManager.isPurchased("SXGreen"))
        {
            SonicGreen.SetActive(false);
        }
        if (DBManager.isPurchased("SXBlack"))
        {
            SonicBlack.SetActive(false);
        }
    }

    void OnDisable()
    {
        IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
        IAPManager.purchaseFailedEvent -= HandleFailedPurchase;
    }

    /// <summary>
    /// This only starts the purchase; the outcome arrives later through the subscribed success or
    /// failure handler.
    /// </summary>
    public void Buy(string productId)
    {
        IAPManager.PurchaseProduct(productId);
    }

    public void Equip(string productId)
    {
        // Ownership is checked first. An id that was not bought, or one with no case below, leaves
        // the stored choice unchanged.
        if (DBManager.isPurchased(productId))
        {
            // The key is the character name used in the XP keys ("Slender", "Jeff", "Sonic.EXE",
            // "Vincent") and the value is the colour. For example, "SXRed" stores "Red" under
            // "Sonic.EXE".
            switch (productId)
            {
                case "SLRed":
                    ZPlayerPrefs.SetString("Slender", "Red");
                    break;
                case "SLBlue":
                    ZPlayerPrefs.SetString("Slender", "Blue");
                    break;
                case "SLGreen":
                    ZPlayerPrefs.SetString("Slender", "Green");
                    break;
                case "JOrange":
                    ZPlayerPrefs.SetString("Jeff", "Orange");
                    break;
                case "JBlue":
                    ZPlayerPrefs.SetString("Jeff", "Blue");
                    break;
                case "JGreen":
                    ZPlayerPrefs.SetString("Jeff", "Green");
                    break;
                case "SXRed":
                    ZPlayerPrefs.SetString("Sonic.EXE", "Red");
                    break;
                case "SXBlack":
                    ZPlayerPrefs.SetString("Sonic.EXE", "Black");
                    break;
                case "SXGreen":
                    ZPlayerPrefs.SetString("Sonic.EXE", "Green");
                    break;
                case "VBlack":
                    ZPlayerPrefs.SetString("Vincent", "Black");
                    break;
                case "VRed":
                    ZPlayerPrefs.SetString("Vincent", "Red");
                    break;
                case "VGreen":
                    ZPlayerPrefs.SetString("Vincent", "Green");
                    break;

            }
        }
    }

    public void HandleSuccessfulPurchase(string id)
    {
        // Mirrors OnEnable for a purchase made while the screen is open. "no_ads", "restore" and
        // "cowboy_hat" are matched but change nothing here, and unknown ids fall through.
        switch (id)
        {
            case "SLRed":
                SlenderRed.SetActive(false);
                break;
            case "SLBlue":
                SlenderBlue.SetActive(false);
                break;
            case "SLGreen":
                SlenderGreen.SetActive(false);
                break;
            case "JOrange":
                JeffOrange.SetActive(false);
                break;
            case "JBlue":
                JeffBlue.SetActive(false);
                break;
            case "JGreen":
                JeffGreen.SetActive(false);
                break;
            case "VBlack":
                VincentBlack.SetActive(false);
                break;
            case "VRed":
                VincentRed.SetActive(false);
                break;
            case "VGreen":
                VincentGreen.SetActive(false);
                break;
            case "SXBlack":
                SonicBlack.SetActive(false);
                break;
            case "SXRed":
                SonicRed.SetActive(false);
                break;
            case "SXGreen":
                SonicGreen.SetActive(false);
                break;
            case "no_ads":
                break;
            case "restore":
                break;
            case "cowboy_hat":
                break;

        }
    }

    /// <summary>
    /// A failed purchase leaves the screen unchanged.
    /// </summary>
    private void HandleFailedPurchase(string error)
    {

    }

    /// <summary>
    /// Writes an empty string over whatever colour Equip stored for the given character key.
    /// </summary>
    public void Default(string character)
    {
        ZPlayerPrefs.SetString(character, string.Empty);
    }

}
