/// <summary>
/// The input the player steers with.
/// </summary>
public enum ControlDevice
{
    Mouse,
    Touch,
    Keyboard,
    Gamepad
}
