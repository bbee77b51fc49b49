using UnityEngine;

/// <summary>
/// Movement behaviour for all object types
/// </summary>
public abstract class MovementBehaviourClass : MonoBehaviour
{
	/// <summary>
	/// Implementations move the transform passed in, not necessarily their own.
	/// </summary>
	public abstract void Move(Transform parent);
}
