/*
 * On press, submits the score and then switches to the desktop module.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseGameButton : IngameButtonClass {

    public override void DoButton() {
        GameConfig.instance.SubmitScoreOnQuit();
        GlobalConfig.instance.DoSwitchToDesktopModule();
    }

}
