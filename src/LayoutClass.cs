/*
 * Base for spawnable layouts; LevelManager places each next layout at endPosition.
 */
using UnityEngine;

public abstract class LayoutClass : MonoBehaviour
{
	public bool active;
    public Transform endPosition;

	public abstract void OnSpawn();
}
