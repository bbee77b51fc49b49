/*
 * Starts the game through GameConfig when pressed, then hides the assigned tutorial window.
 */
using UnityEngine;

public class CloseTutorialButton : IngameButtonClass
{
    public GameObject thisWindow;

    public override void DoButton()
    {
        GameConfig.instance.StartGame();
        thisWindow.SetActive(false);
    }
}
