// Small working replacement for the Ultimate Joystick asset: an on-screen joystick by name, whose
// horizontal value the host sets while it is dragged.
using System.Linq;
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
    public string joystickName;
    public float horizontal;

    // The value of the active joystick of that name, else 0.
    public static float GetHorizontalAxis(string joystickName) =>
        FindObjectsOfType<UltimateJoystick>().FirstOrDefault(j => j.joystickName == joystickName)?.horizontal ?? 0;
}
