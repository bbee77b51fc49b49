/// <summary>
/// Colour of a code tile: white blocks break, red ones hurt the player.
/// </summary>
public enum ColorType
{
    White,
    Red
}
