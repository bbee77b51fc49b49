/*
 * Button whose press action has an empty body, so it changes nothing.
 */
using UnityEngine;

public class OptionsButton : IngameButtonClass
{
    public override void DoButton()
    {
    }
}
