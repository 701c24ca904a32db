/*
 * Gives a networked character three hoodie colours. Awake builds one body and one arm material
 * array per colour. SendSavedColor, on the owning client only, turns a saved string into a colour
 * code and sends it as a buffered RPC. UpdateColor then applies the matching arrays on every
 * client.
 */
using UnityEngine;

public class Jeff : Photon.MonoBehaviour {

    public SkinnedMeshRenderer MAT;
    public SkinnedMeshRenderer RightArm;
    public MeshRenderer LeftArm;
    public Material BlueHoodie;
    public Material OrangeHoodie;
    public Material GreenHoodie;
    public Material[] BlueMaterials;
    public Material[] OrangeMaterials;
    public Material[] GreenMaterials;
    public Material[] BlueArmMats;
    public Material[] OrangeArmMats;
    public Material[] GreenArmMats;
    public bool DeadPrefab;

    void Awake()
    {
        Material[] bodyMats = MAT.materials;
        // MAT needs at least 13 materials and each body array needs 13 slots; slots 1 and 2 take
        // the colour's hoodie, and the rest keep the body's own material.
        for (int i = 0; i < 13; i++)
        {
            bool hoodieSlot = i == 1 || i == 2;
            BlueMaterials[i] = hoodieSlot ? BlueHoodie : bodyMats[i];
            OrangeMaterials[i] = hoodieSlot ? OrangeHoodie : bodyMats[i];
            GreenMaterials[i] = hoodieSlot ? GreenHoodie : bodyMats[i];
        }

        if (!DeadPrefab)
        {
            // In each arm array, slot 0 is the hoodie and slot 1 is copied from the left arm's
            // second material.
            BlueArmMats[0] = BlueHoodie;
            GreenArmMats[0] = GreenHoodie;
            OrangeArmMats[0] = OrangeHoodie;

            Material[] armMats = LeftArm.materials;
            BlueArmMats[1] = armMats[1];
            GreenArmMats[1] = armMats[1];
            OrangeArmMats[1] = armMats[1];
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Code 1 maps to orange in UpdateColor; AllBuffered also replays the call to clients
            // that join later.
            photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 1);
        }
    }

    public void SendSavedColor()
    {
        if (!photonView.isMine)
            return;

        // Orange sends 1, Blue 2 and Green 3; any other string sends nothing.
        switch (ZPlayerPrefs.GetString("Jeff"))
        {
            case "Orange":
                photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 1);
                break;
            case "Blue":
                photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 2);
                break;
            case "Green":
                photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 3);
                break;
        }
    }

    [PunRPC]
    void UpdateColor(int i)
    {
        // Codes outside 1 to 3 change nothing.
        if (i == 2)
            ApplyColor(BlueMaterials, BlueArmMats);
        if (i == 1)
            ApplyColor(OrangeMaterials, OrangeArmMats);
        if (i == 3)
            ApplyColor(GreenMaterials, GreenArmMats);
    }

    private void ApplyColor(Material[] bodyMats, Material[] armMats)
    {
        MAT.materials = bodyMats;
        // Dead prefabs never fill their arm arrays in Awake, so arms are skipped; both arms
        // receive the same array.
        if (!DeadPrefab)
        {
            LeftArm.materials = armMats;
            RightArm.materials = armMats;
        }
    }
}
