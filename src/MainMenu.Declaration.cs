using UnityEngine;

/// <summary>
/// This part has no members; the menu's members are in MainMenu.cs.
/// </summary>
public partial class MainMenu : MonoBehaviour {
}
