/*
 * Button that resumes the paused game through GameConfig when pressed.
 */
using UnityEngine;

public class ResumeButton : IngameButtonClass
{
    public override void DoButton()
    {
        GameConfig.instance.ResumeGame();
    }
}
