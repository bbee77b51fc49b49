/*
 * Turns the passed parent about z each frame by speed degrees per second, positive when
 * counterClockwise is set and negative otherwise.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Rotates object counter- or clockwise
/// </summary>

public class RotateMovement : MovementBehaviourClass
{

    public bool counterClockwise;
    public float speed;

    public override void Move(Transform parent)
    {
        if (counterClockwise)
        {
            parent.Rotate(new Vector3(0, 0, Time.deltaTime * speed));
        }
        else
        {
            parent.Rotate(new Vector3(0, 0, Time.deltaTime * -speed));
        }
    }

}
