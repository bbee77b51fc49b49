/// <summary>
/// Base of the buttons inside the game module.
/// </summary>
public abstract class IngameButtonClass : ButtonClass
{
}
