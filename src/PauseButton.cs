/*
 * Button that asks GameConfig to open the pause menu when pressed.
 */
using UnityEngine;

public class PauseButton : IngameButtonClass
{
    public override void DoButton()
    {
        GameConfig.instance.OpenPauseMenu();
    }
}
