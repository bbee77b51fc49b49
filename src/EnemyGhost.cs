using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGhost : EnemyClass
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

	/// <summary>
	/// Kills the path so its OnComplete cannot despawn this instance after it is pooled.
	/// </summary>
	public override void Reset()
	{
		if(path!=null)
			path.Kill();
		inShield = false;
	}
	/// <summary>
	/// Sets the enemy active in the enemy manager, sets HP to maximum and changes the color to default
	/// </summary>
	public override void Spawn()
	{
		ChangeColor(true);
		trigger = GetComponent<BoxCollider2D>();
		trigger.enabled = true;
		isInvincible = false;
		body = GetComponent<SpriteRenderer>();
		EnemyManager.instance.curEnemiesInGame.Add(this);
		ChangeColor(false);
		HP = maxHP;
		// Outlines are moved out to the parent so they stop following this transform's movement
		// and look-at rotation; Despawn puts them back.
		foreach(SpriteRenderer s in outlines)
		{
			s.gameObject.transform.SetParent(transform.parent);
		}
	}
	/// <summary>
	/// Activates the enemy object
	/// </summary>
	public override void Activate()
	{
		ChangeColor(false);
		active = true;
		Debug.Log("activated");
	}
	/// <summary>
	/// Gets a DOTweenPath object sets path to the given path
	/// </summary>
	public override void GetPath(DOTweenPath newPath, float delay)
	{
		//Sets given path
		if (newPath != null)
			path = transform.DOPath(GetWaypoints(newPath.wps), speed, newPath.pathType, PathMode.TopDown2D, newPath.pathResolution, newPath.pathColor).SetLookAt(0.01f, transform.forward, -Vector3.right).SetEase(newPath.easeType).OnComplete(Despawn).SetSpeedBased().SetLoops(5, LoopType.Yoyo).SetDelay(delay);
	}
	public override void Move()
	{
		
	}
	/// <summary>
	/// Unpausing resumes only the path; the weapons start again on the next hit, because GetHit
	/// calls DoWeapon.
	/// </summary>
	public override void CheckPause(bool pause)
	{
		if (pause)
		{
			active = false;
			if (path != null)
				path.Pause();
			StopWeapon();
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
		// Every hit costs exactly one HP whatever the damage, so maxHP is the number of hits
		// needed to kill. Each hit also starts the weapons.
		if (!active || isInvincible)
			return;
		SpawnManager.instance.DoSquareExplosion(transform.position);
		HP --;
		StartCoroutine(GetHitAnimation());
		DoWeapon();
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
		// The trigger is off and isInvincible is set for 0.1 + 2 + 0.25 = 2.35 s. The fade back in
		// runs from 2.1 s to 2.4 s, so the enemy can be hit just before it is fully visible.
		isInvincible = true;
		body.DOFade(0, 0.3f);
		trigger.enabled = false;
		yield return new WaitForSeconds(0.1f);
		ChangeColor(false);
		yield return new WaitForSeconds(2f);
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
		// The zero wait defers SetInvincible by one frame so the white flash shows first;
		// SetInvincible restores the colors 0.1 s later.
		ChangeColor(true);
		yield return new WaitForSeconds(0f);
		StartCoroutine(SetInvincible());
	}
	/// <summary>
	/// Explodes the enemy, deactivates the path, triggers the explosion effect and sound, then despawns
	/// </summary>
	public override void Die()
	{
		foreach(SpriteRenderer s in outlines)
		{
			StartCoroutine(OutlineFade(s));
		}
		// Clearing active first stops shield ticks that are still running from reaching Die again.
		active = false;
		StopWeapon();
		Screenshakes.instance.EnemyDestroyed();
		SpawnManager.instance.DoEnemyExplosion(transform.position, explosionSize);
		SpawnManager.instance.DoScorePointSpawn(transform.position, value);
		SpawnManager.instance.DoScoreDisplay(transform.position + new Vector3(0, 1, 0), value);
		SoundScript.instance.PlayEnemyExplodeSound();
		DropPoint();
		// The 1.1 s wait lets the outline flicker finish first, since it lasts at most 0.5 + 0.4 =
		// 0.9 s.
		StartCoroutine(WaitForDespawn());
	}
	IEnumerator OutlineFade(SpriteRenderer spriteRenderer)
	{
		// The random start keeps the outlines from flickering in step. DOFade with zero duration
		// sets the alpha at once.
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
	public IEnumerator WaitForDespawn()
	{
		yield return new WaitForSeconds(1.1f);
		Despawn();
	}
	/// <summary>
	/// Despawns the enemy and triggers the reset function to reset the path coroutines
	/// </summary>
	public override void Despawn()
	{
		// Outlines are reparented before the spawned check so they return under the enemy even on
		// a repeat call, and go back into the pool with it.
		foreach (SpriteRenderer s in outlines)
		{
			s.gameObject.transform.SetParent(transform);
		}
		// Despawn can come from OnComplete, the layoutDeleter trigger or WaitForDespawn; this
		// guard turns repeats into no-ops.
		if (!PoolManager.Pools["Enemies"].IsSpawned(transform))
			return;

		Reset();
		EnemyManager.instance.curEnemiesInGame.Remove(this);
		PoolManager.Pools["Enemies"].Despawn(transform);
	}
	/// <summary>
	/// Drops point upon being killed (50% chance)
	/// </summary>
	void DropPoint()
	{
		// A roll in [0, 1.01] falls below 0.5 about 49.5% of the time (0.5 / 1.01).
		float randomValue = UnityEngine.Random.Range(0f, 1.01f);
		if (randomValue < 0.5f)
		{
			SpawnManager.instance.DoDropPoint(transform.position);
		}
	}
}
