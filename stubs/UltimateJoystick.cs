// Replacement for UltimateJoystick, an on-screen joystick asset: joysticks registered by name while
// enabled, each with the position that a touch gives it (the host sets it).
using System.Collections.Generic;
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
    static readonly Dictionary<string, UltimateJoystick> joysticks = new Dictionary<string, UltimateJoystick>();
    public string joystickName;
    public Vector2 position;

    void OnEnable() => joysticks[joystickName] = this;

    void OnDisable()
    {
        if (joysticks.TryGetValue(joystickName, out var j) && j == this) joysticks.Remove(joystickName);
    }

    public static Vector2 GetPosition(string joystickName) =>
        joysticks.TryGetValue(joystickName, out var j) ? j.position : Vector2.zero;
}
