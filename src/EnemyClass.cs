using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

/// <summary>
/// The abstract class from which other enemy scripts are inherited from
/// </summary>
public abstract class EnemyClass : MonoBehaviour
{
	//Boolean for if the enemy is active in the scene
	public bool active = false;

	//Properties to assign trigger size upon spawn
	[HideInInspector]
	public Vector3 triggerOriginalSize;
	BoxCollider2D triggerBox;
	CircleCollider2D triggerCircle;

	//Value of enemy
	[Header("Value")]
	public int value;

	//Variables related to movement
	[Header("Movement")]
	public Tween path;
	public float speed;

	//Variables related to weapon
	[Header("Weapon")]
	public UbhShotCtrl[] shotControl;

	[Header("Health")]
	public float HP;
	public float maxHP;

	[Header("Sprites")]
	public List<SpriteRenderer> sprites = new List<SpriteRenderer>();
	public List<Color> colors = new List<Color>();

	public void ParentTo(Transform group)
	{
		transform.SetParent(group);
	}

	/// <summary>
	/// sprites and colors are filled in step, so colors[i] holds the original color of sprites[i];
	/// ChangeColor relies on that index pairing.
	/// </summary>
	void Awake()
	{
		//Fills up the sprite and color lists
		foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
		{
			sprites.Add(sprite);
			colors.Add(sprite.color);
			sprite.sortingLayerName = "EnemiesBase";
		}
	}

	//Abstract functions to be overridden by children
	public abstract void Spawn();
	public abstract void Activate();
	public abstract void Move();
	public abstract void DoWeapon();
	public abstract void StopWeapon();
	public abstract void GetHit(float damage);
	public abstract void Die();
	public abstract void Reset();
	public abstract void CheckPause(bool pause);
	public abstract void Despawn();
	public abstract void GetPath(DOTweenPath newPath, float delay);
	public abstract void HitByShield(bool inShield);

	/// <summary>
	/// Hands this enemy's transform to every movement behaviour on it or its children.
	/// </summary>
	public void MoveBehaviours()
	{
		foreach (MovementBehaviourClass m in GetComponentsInChildren<MovementBehaviourClass>())
			m.Move(transform);
	}

	/// <summary>
	/// Shifts the given path to be relative to the enemy, instead of the origin
	/// </summary>
	/// <param name="wps"> The waypoints to be shifted </param>
	public Vector3[] GetWaypoints(List<Vector3> wps)
	{
		//Get distance from original position
		Vector3 distance = transform.position - wps[0];
		//Offset each waypoint by that distance
		for(int i = 0; i < wps.Count; i++)
		{
			// The list is shifted in place, so the caller's waypoint list moves too. It needs at
			// least one waypoint. With the enemy at (3,5), waypoints (0,0),(2,0) become
			// (3,5),(5,5).
			wps[i] += distance;
		}
		//return the waypoints as an array
		return wps.ToArray();
	}

	/// <summary>
	/// If enemy enters the shield's collider, the enemy will lose HP and if they pass the shield line, despawn themselves
	/// </summary>
	void OnTriggerEnter2D(Collider2D hit)
	{
		// The two tags are checked independently; touching a layoutDeleter despawns the enemy
		// whatever its HP.
		if (hit.gameObject.tag == "shield")
		{
			HitByShield(true);
		}
		if (hit.gameObject.tag == "layoutDeleter")
		{
			Despawn();
		}
	}

	/// <summary>
	/// Stop the HP decrease function if the enemy leaves the shield's collider
	/// </summary>
	void OnTriggerExit2D(Collider2D hit)
	{
		if (hit.gameObject.tag == "shield")
		{
			HitByShield(false);
		}
	}

	/// <summary>
	/// Toggle that changes the enemy colors into default colors or white
	/// </summary>
	/// <param name="toWhite"> Boolean that switches the enemy to white (true) or to default colors (false) </param>
	public void ChangeColor(bool toWhite)
	{
		// Index i must refer to the same sprite in both lists, as Awake fills them.
		for (int i = 0; i < sprites.Count;i++)
		{
			if (toWhite)
			{
				sprites[i].color = Color.white;
			}
			else
			{
				sprites[i].color = colors[i];
			}
		}
	}
}
