/*
 * Eases the passed parent toward the assigned target on x and y with SmoothDamp, keeping per-axis
 * velocity between frames; without a target nothing moves.
 */
using UnityEngine;

public class SmoothFollowBossPosMovement : MovementBehaviourClass {
	//Private
	private Vector2 vel;

	//Public
	public Transform target;
	public float followTime;

	public override void Move (Transform parent)
    {
		if (!target)
        {
            return;
        }
		parent.SetPosition (Mathf.SmoothDamp (parent.position.x, target.position.x, ref vel.x, followTime),
		                             Mathf.SmoothDamp (parent.position.y, target.position.y, ref vel.y, followTime));
	}
}
