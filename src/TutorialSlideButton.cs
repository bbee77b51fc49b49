/*
 * Button that turns the tutorial forward or back one slide, depending on next.
 */
using UnityEngine;

public class TutorialSlideButton : IngameButtonClass 
{
    public Tutorial tutorial;
    public bool next;

    public override void DoButton()
    {
        if(next)
            tutorial.Next();
        else
            tutorial.Previous();
    }
}
