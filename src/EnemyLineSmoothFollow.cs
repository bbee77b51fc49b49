/*
 * Eases this object's local x and y toward a target with SmoothDamp and keeps its own z. When
 * rotate is set, it copies the target's y angle and eases toward its z angle. The velocity fields
 * carry SmoothDamp state from frame to frame.
 */
using UnityEngine;

public class EnemyLineSmoothFollow : MonoBehaviour {
	
	public bool active;
	public Transform target;
	Vector2 velocity;
	Vector2 rotationRef;
	/// <summary>
	/// About the time, in seconds, that SmoothDamp takes to close the position gap; smaller values
	/// follow more tightly.
	/// </summary>
	public float smoothTime = 0.3f;
	public float smoothTimeRotate = 0.1f;
	float rotateVelocity;
	public bool rotate;
	public bool position = true;

	void Update () {
		if(!target)
			return;

		if(rotate)
	   		transform.localRotation = Quaternion.Euler(0, target.localEulerAngles.y, Mathf.SmoothDampAngle(transform.localEulerAngles.z, target.localEulerAngles.z, ref rotateVelocity, smoothTimeRotate));

		if(position)
			transform.localPosition = new Vector3(
				Mathf.SmoothDamp(transform.localPosition.x, target.localPosition.x, ref velocity.x, smoothTime),
				Mathf.SmoothDamp(transform.localPosition.y, target.localPosition.y, ref velocity.y, smoothTime),
				transform.localPosition.z);
		
	}
}
