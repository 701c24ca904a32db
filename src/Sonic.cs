/*
 * Recolors the Sonic.EXE model among red, black and green by tinting four slots of its
 * multi-material body renderer and keeping the rest. Awake builds one full material array per
 * color from the renderer's starting materials. On the owner, SendSavedColor turns the saved
 * preference into a code and broadcasts it. UpdateColor then swaps the prepared array in on every
 * client, so the arrays must already be filled by Awake when it runs.
 */
using UnityEngine;

public class Sonic : Photon.MonoBehaviour {

    public SkinnedMeshRenderer MAT, Larm, Rarm;
    public Material red, green, black;
    /// <summary>
    /// These arrays are sized in the inspector, and each needs at least 46 slots because Awake
    /// writes indices 0 to 45.
    /// </summary>
    public Material[] RedMats, GreenMats, BlkMats;
    public bool DeadPrefab;

    /// <summary>
    /// Copies the renderer's current materials into all three arrays, then overwrites slots 2
    /// through 5 with the color material. If MAT has fewer than 46 materials, or an array has fewer
    /// than 46 slots, an index falls out of range and Awake throws.
    /// </summary>
    private void Awake()
    {
        RedMats[0] = MAT.materials[0];
        RedMats[1] = MAT.materials[1];
        // Slots 2 to 5 form the tinted part of the body. For example, RedMats[2] through
        // RedMats[5] all become red, while slots 0, 1 and 6 onward keep the authored materials.
        RedMats[2] = red;
        RedMats[3] = red;
        RedMats[4] = red;
        RedMats[5] = red;
        // Slots 6 to 45 are copied unchanged, so the three arrays differ only in slots 2 to 5.
        RedMats[6] = MAT.materials[6];
        RedMats[7] = MAT.materials[7];
        RedMats[8] = MAT.materials[8];
        RedMats[9] = MAT.materials[9];
        RedMats[10] = MAT.materials[10];
        RedMats[11] = MAT.materials[11];
        RedMats[12] = MAT.materials[12];
        RedMats[13] = MAT.materials[13];
        RedMats[14] = MAT.materials[14];
        RedMats[15] = MAT.materials[15];
        RedMats[16] = MAT.materials[16];
        RedMats[17] = MAT.materials[17];
        RedMats[18] = MAT.materials[18];
        RedMats[19] = MAT.materials[19];
        RedMats[20] = MAT.materials[20];
        RedMats[21] = MAT.materials[21];
        RedMats[22] = MAT.materials[22];
        RedMats[23] = MAT.materials[23];
        RedMats[24] = MAT.materials[24];
        RedMats[25] = MAT.materials[25];
        RedMats[26] = MAT.materials[26];
        RedMats[27] = MAT.materials[27];
        RedMats[28] = MAT.materials[28];
        RedMats[29] = MAT.materials[29];
        RedMats[30] = MAT.materials[30];
        RedMats[31] = MAT.materials[31];
        RedMats[32] = MAT.materials[32];
        RedMats[33] = MAT.materials[33];
        RedMats[34] = MAT.materials[34];
        RedMats[35] = MAT.materials[35];
        RedMats[36] = MAT.materials[36];
        RedMats[37] = MAT.materials[37];
        RedMats[38] = MAT.materials[38];
        RedMats[39] = MAT.materials[39];
        RedMats[40] = MAT.materials[40];
        RedMats[41] = MAT.materials[41];
        RedMats[42] = MAT.materials[42];
        RedMats[43] = MAT.materials[43];
        RedMats[44] = MAT.materials[44];
        RedMats[45] = MAT.materials[45];

        // Same layout as RedMats, with green in slots 2 to 5.
        GreenMats[0] = MAT.materials[0];
        GreenMats[1] = MAT.materials[1];
        GreenMats[2] = green;
        GreenMats[3] = green;
        GreenMats[4] = green;
        GreenMats[5] = green;
        GreenMats[6] = MAT.materials[6];
        GreenMats[7] = MAT.materials[7];
        GreenMats[8] = MAT.materials[8];
        GreenMats[9] = MAT.materials[9];
        GreenMats[10] = MAT.materials[10];
        GreenMats[11] = MAT.materials[11];
        GreenMats[12] = MAT.materials[12];
        GreenMats[13] = MAT.materials[13];
        GreenMats[14] = MAT.materials[14];
        GreenMats[15] = MAT.materials[15];
        GreenMats[16] = MAT.materials[16];
        GreenMats[17] = MAT.materials[17];
        GreenMats[18] = MAT.materials[18];
        GreenMats[19] = MAT.materials[19];
        GreenMats[20] = MAT.materials[20];
        GreenMats[21] = MAT.materials[21];
        GreenMats[22] = MAT.materials[22];
        GreenMats[23] = MAT.materials[23];
        GreenMats[24] = MAT.materials[24];
        GreenMats[25] = MAT.materials[25];
        GreenMats[26] = MAT.materials[26];
        GreenMats[27] = MAT.materials[27];
        GreenMats[28] = MAT.materials[28];
        GreenMats[29] = MAT.materials[29];
        GreenMats[30] = MAT.materials[30];
        GreenMats[31] = MAT.materials[31];
        GreenMats[32] = MAT.materials[32];
        GreenMats[33] = MAT.materials[33];
        GreenMats[34] = MAT.materials[34];
        GreenMats[35] = MAT.materials[35];
        GreenMats[36] = MAT.materials[36];
        GreenMats[37] = MAT.materials[37];
        GreenMats[38] = MAT.materials[38];
        GreenMats[39] = MAT.materials[39];
        GreenMats[40] = MAT.materials[40];
        GreenMats[41] = MAT.materials[41];
        GreenMats[42] = MAT.materials[42];
        GreenMats[43] = MAT.materials[43];
        GreenMats[44] = MAT.materials[44];
        GreenMats[45] = MAT.materials[45];

        // Same layout again, with black in slots 2 to 5.
        BlkMats[0] = MAT.materials[0];
        BlkMats[1] = MAT.materials[1];
        BlkMats[2] = black;
        BlkMats[3] = black;
        BlkMats[4] = black;
        BlkMats[5] = black;
        BlkMats[6] = MAT.materials[6];
        BlkMats[7] = MAT.materials[7];
        BlkMats[8] = MAT.materials[8];
        BlkMats[9] = MAT.materials[9];
        BlkMats[10] = MAT.materials[10];
        BlkMats[11] = MAT.materials[11];
        BlkMats[12] = MAT.materials[12];
        BlkMats[13] = MAT.materials[13];
        BlkMats[14] = MAT.materials[14];
        BlkMats[15] = MAT.materials[15];
        BlkMats[16] = MAT.materials[16];
        BlkMats[17] = MAT.materials[17];
        BlkMats[18] = MAT.materials[18];
        BlkMats[19] = MAT.materials[19];
        BlkMats[20] = MAT.materials[20];
        BlkMats[21] = MAT.materials[21];
        BlkMats[22] = MAT.materials[22];
        BlkMats[23] = MAT.materials[23];
        BlkMats[24] = MAT.materials[24];
        BlkMats[25] = MAT.materials[25];
        BlkMats[26] = MAT.materials[26];
        BlkMats[27] = MAT.materials[27];
        BlkMats[28] = MAT.materials[28];
        BlkMats[29] = MAT.materials[29];
        BlkMats[30] = MAT.materials[30];
        BlkMats[31] = MAT.materials[31];
        BlkMats[32] = MAT.materials[32];
        BlkMats[33] = MAT.materials[33];
        BlkMats[34] = MAT.materials[34];
        BlkMats[35] = MAT.materials[35];
        BlkMats[36] = MAT.materials[36];
        BlkMats[37] = MAT.materials[37];
        BlkMats[38] = MAT.materials[38];
        BlkMats[39] = MAT.materials[39];
        BlkMats[40] = MAT.materials[40];
        BlkMats[41] = MAT.materials[41];
        BlkMats[42] = MAT.materials[42];
        BlkMats[43] = MAT.materials[43];
        BlkMats[44] = MAT.materials[44];
        BlkMats[45] = MAT.materials[45];

    }

    /// <summary>
    /// Runs only on the owning client, so each avatar's color is sent once by its owner.
    /// AllBuffered also replays the call to players who join later.
    /// </summary>
    public void SendSavedColor()
    {
        if (photonView.isMine)
        {
            // Saved values map to codes Red 1, Black 2 and Green 3. Any other value, including a
            // missing one, sends nothing and leaves the authored materials.
            switch (ZPlayerPrefs.GetString("Sonic.EXE"))
            {
                case "Red":
                    photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 1);
                    break;
                case "Black":
                    photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 2);
                    break;
                case "Green":
                    photonView.RPC("UpdateColor", PhotonTargets.AllBuffered, 3);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies a color code on every client, and codes other than 1, 2 or 3 change nothing. The
    /// body takes a whole prepared array, so all 46 slots come from what Awake built.
    /// </summary>
    [PunRPC]
    void UpdateColor(int i)
    {
        if (i == 1)
        {
            MAT.materials = RedMats;
            // Dead prefabs recolor only the body; Larm and Rarm are not touched. The arms have a
            // single material, so they take the plain color rather than an array.
            if(!DeadPrefab)
            {
                Larm.material = red;
                Rarm.material = red;
            }
        }
        if (i == 2)
        {
            // Code 2 is black, matching the "Black" saved value.
            MAT.materials = BlkMats;
            if (!DeadPrefab)
            {
                Larm.material = black;
                Rarm.material = black;
            }

        }
        if (i == 3)
        {
            MAT.materials = GreenMats;
            if (!DeadPrefab)
            {
                Larm.material = green;
                Rarm.material = green;
            }
        }

    }
}
