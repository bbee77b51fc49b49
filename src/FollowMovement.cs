/*
 * Eases the passed parent toward the player on the x and/or y axis with SmoothDamp, taking
 * followTime as the smoothing time; z is left unchanged.
 */
using UnityEngine;
using DG.Tweening;

public class FollowMovement : MovementBehaviourClass
{
	//Private
	private Transform target;
	/// <summary>
	/// Per-axis SmoothDamp velocity, kept between frames so the easing continues smoothly.
	/// </summary>
	private Vector2 vel;

	//Public
	public bool x;
	public bool y;
	public float followTime;

	public void Start ()
    {
		target = GameConfig.instance.player.transform;
	}

	public override void Move (Transform parent)
    {
		if (!target)
        {
            return;
        }
		if (x)
        {
			parent.SetPositionX (Mathf.SmoothDamp (parent.position.x, target.position.x,ref vel.x, followTime));
		}
		if (y)
        {
			parent.position = new Vector3 (parent.position.x, Mathf.SmoothDamp (parent.position.y, target.position.y,ref vel.y, followTime), parent.position.z);
		}
	}
}
