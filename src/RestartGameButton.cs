/*
 * Button that restarts the game through GameConfig when pressed.
 */
using UnityEngine;

public class RestartGameButton : IngameButtonClass
{
    public override void DoButton()
    {
        GameConfig.instance.RestartGame();
    }
}
