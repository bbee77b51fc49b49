using DG.Tweening;

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This enemy is not pooled: it sets itself up in OnEnable and destroys itself in Despawn.
/// </summary>
public class EnemyGhostBullet : EnemyClass
{
	[Header("Options")]
	public bool isInvincible;
	bool inShield;
	Coroutine shieldRoutine;
	public ExplosionSize explosionSize;
	[Header("Outline")]
	public SpriteRenderer[] outlines;

	SpriteRenderer body;
	BoxCollider2D trigger;

	public override void Reset()
	{
	}
	/// <summary>
	/// Each enable runs the full spawn and starts 1.35 s of invincibility (0.1 + 1 + 0.25), so a
	/// fresh enemy cannot be hit at once.
	/// </summary>
	void OnEnable()
	{
		Spawn();
		Activate();
		StartCoroutine(SetInvincible());
	}
	/// <summary>
	/// Sets the enemy active in the enemy manager, sets HP to maximum and changes the color to default
	/// </summary>
	public override void Spawn()
	{
		
		trigger = GetComponent<BoxCollider2D>();
		trigger.enabled = true;
		isInvincible = false;
		body = GetComponent<SpriteRenderer>();
		// Paired with the Remove in Despawn so the manager's list is cleared when the object is
		// destroyed.
		EnemyManager.instance.curEnemiesInGame.Add(this);
		active = true;
		ChangeColor(false);
		HP = maxHP;
		foreach (SpriteRenderer s in outlines)
		{
			s.gameObject.transform.SetParent(transform.parent);
		}
	}
	/// <summary>
	/// Activates the enemy object
	/// </summary>
	public override void Activate()
	{
		active = true;
	}
	public override void GetPath(DOTweenPath newPath, float delay)
	{
		
	}
	public override void Move()
	{

	}
	/// <summary>
	/// GetPath sets nothing in this class; the null checks keep pausing from touching a path that
	/// was never made. Pausing does not stop the weapons here.
	/// </summary>
	public override void CheckPause(bool pause)
	{
		if (pause)
		{
			
			active = false;
			if (path != null)
				path.Pause();

		}
		else
		{
			active = true;
			if (path != null)
				path.Play();
		}
	}
	/// <summary>
	/// Activates all the weapons
	/// </summary>
	public override void DoWeapon()
	{
		foreach (UbhShotCtrl shotCtrl in shotControl)
		{
			shotCtrl.StartShotRoutine();
		}
	}
	/// <summary>
	/// Stops all the weapons
	/// </summary>
	public override void StopWeapon()
	{
		foreach (UbhShotCtrl shotCtrl in shotControl)
		{
			shotCtrl.StopShotRoutine();
		}
	}
	/// <summary>
	/// Reduces HP of the enemy and invokes the die method if HP is 0.
	/// </summary>
	/// <param name="damage"> The damage of the laser that hits this enemy</param>
	public override void GetHit(float damage)
	{
		// Unlike EnemyGhost, the full damage is subtracted here.
		if (!active || isInvincible)
			return;
		SpawnManager.instance.DoSquareExplosion(transform.position);
		HP-=damage;
		StartCoroutine(GetHitAnimation());
		if (HP <= 0)
		{
			Die();
		}
	}
	/// <summary>
	/// Fades the enemy out and disables the trigger for a short time to let the laser glide by
	/// </summary>
	public IEnumerator SetInvincible()
	{
		// Invincible for 1.35 s. The fade back in runs from 1.1 s to 1.4 s, so the enemy can be
		// hit just before it is fully visible.
		isInvincible = true;
		body.DOFade(0, 0.3f);
		trigger.enabled = false;
		yield return new WaitForSeconds(0.1f);
		ChangeColor(false);
		yield return new WaitForSeconds(1f);
		body.DOFade(1, 0.3f);
		yield return new WaitForSeconds(0.25f);
		trigger.enabled = true;
		isInvincible = false;
	}
	/// <summary>
	/// Check if the shield is near, if so starts the coroutine to rapidly reduce the enemy's HP
	/// </summary>
	/// <param name="isInShield"> Checks to see if the shield is near </param>
	public override void HitByShield(bool isInShield)
	{
		if (!isInShield)
		{
			inShield = false;
			StopCoroutine(shieldRoutine);
		}
		else
		{
			if (inShield)
				return;
			inShield = true;
			shieldRoutine = StartCoroutine(GetHitByShield());
		}
	}
	/// <summary>
	/// Function to destroy the enemy if it stays in the shield
	/// </summary>
	IEnumerator GetHitByShield()
	{
		while (inShield)
		{
			GetHit(1);
			SpawnManager.instance.DoShieldExplosion(transform.position);
			yield return new WaitForSeconds(0.2f);
		}
	}
	/// <summary>
	/// Animation for damaged enemies, turns white and then becomes invincible for a short period
	/// </summary>
	IEnumerator GetHitAnimation()
	{
		// The zero wait defers SetInvincible by one frame so the white flash is seen before the
		// fade.
		ChangeColor(true);
		yield return new WaitForSeconds(0f);
		StartCoroutine(SetInvincible());
	}
	/// <summary>
	/// Explodes the enemy, deactivates the path, triggers the explosion effect and sound, then despawns
	/// </summary>
	public override void Die()
	{
		foreach (SpriteRenderer s in outlines)
		{
			StartCoroutine(OutlineFade(s));
		}
		// Clearing active first makes later laser or shield hits return early, so Die runs once.
		active = false;
		StopWeapon();
		Screenshakes.instance.EnemyDestroyed();
		SpawnManager.instance.DoEnemyExplosion(transform.position, explosionSize);
		SpawnManager.instance.DoScorePointSpawn(transform.position, value);
		// No floating score display is spawned for this enemy, unlike the other two.
		SoundScript.instance.PlayEnemyExplodeSound();
		DropPoint();
		StartCoroutine(WaitForDespawn());
	}
	/// <summary>
	/// The random start of 0 to 0.5 s plus 0.4 s of steps ends by 0.9 s, before WaitForDespawn
	/// destroys the outlines at 1.1 s.
	/// </summary>
	IEnumerator OutlineFade(SpriteRenderer spriteRenderer)
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(0, 0.5f));
		spriteRenderer.DOFade(0, 0);
		yield return new WaitForSeconds(0.05f);
		spriteRenderer.DOFade(0.75f, 0);
		yield return new WaitForSeconds(0.1f);
		spriteRenderer.DOFade(0, 0);
		yield return new WaitForSeconds(0.05f);
		spriteRenderer.DOFade(0.5f, 0);
		yield return new WaitForSeconds(0.1f);
		spriteRenderer.DOFade(0, 0);
		yield return new WaitForSeconds(0.05f);
		spriteRenderer.DOFade(0.5f, 0);
		yield return new WaitForSeconds(0.05f);
		spriteRenderer.DOFade(0, 0);
	}
	/// <summary>
	/// Waits for the explosion animation then despawns
	/// </summary>
	public IEnumerator WaitForDespawn()
	{
		yield return new WaitForSeconds(1.1f);
		Despawn();
	}
	/// <summary>
	/// Removes the enemy from the enemy manager and destroys it along with its outlines
	/// </summary>
	public override void Despawn()
	{
		// Spawn moved the outlines out of this hierarchy, so they are destroyed one by one;
		// destroying this object alone would leave them behind.
		EnemyManager.instance.curEnemiesInGame.Remove(this);
		foreach (SpriteRenderer s in outlines)
		{
			Destroy(s.gameObject);
		}
		Destroy(gameObject);
	}
	/// <summary>
	/// Drops point upon being killed
	/// </summary>
	void DropPoint()
	{
		// This enemy always drops a point, with no random roll.
		SpawnManager.instance.DoDropPoint(transform.position);
	}
}
