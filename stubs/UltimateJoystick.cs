// Stand-in for the UltimateJoystick touch control: no touch screen here, so a joystick's state is
// whatever the host program's input sets with Hold and Release.
using System.Collections.Generic;

public class UltimateJoystick
{
    static readonly Dictionary<string, (float x, float y)> held = new Dictionary<string, (float, float)>();

    public static void Hold(string joystickName, float x, float y) => held[joystickName] = (x, y);
    public static void Release(string joystickName) => held.Remove(joystickName);

    public static bool GetJoystickState(string joystickName) => held.ContainsKey(joystickName);
    public static float GetHorizontalAxis(string joystickName) => held.TryGetValue(joystickName, out var axes) ? axes.x : 0f;
    public static float GetVerticalAxis(string joystickName) => held.TryGetValue(joystickName, out var axes) ? axes.y : 0f;
}
