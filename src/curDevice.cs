/// <summary>
/// The platform the game runs on; it is only stored.
/// </summary>
public enum curDevice
{
    pc,
    mobile,
    console
}
