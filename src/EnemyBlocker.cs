using DG.Tweening;
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBlocker : EnemyClass
{
	[Header("Options")]
	public bool isInvincible;
	private bool inShield;
	private Coroutine shieldRoutine;
	public ExplosionSize explosionSize;
	/// <summary>
	/// Kills the path tween so its OnComplete cannot call Despawn on this instance after it has
	/// gone back to the pool.
	/// </summary>
	public override void Reset()
	{
		if (path != null)
			path.Kill();
		inShield = false;
	}
	/// <summary>
	/// Sets the enemy active in the enemy manager, sets HP to maximum and changes the color to default
	/// </summary>
	public override void Spawn()
	{
		// Each Spawn is paired with the Remove in Despawn, which keeps the manager's list limited
		// to enemies that are out of the pool.
		EnemyManager.instance.curEnemiesInGame.Add(this);
		ChangeColor(false);
		HP = maxHP;
	}
	/// <summary>
	/// Activates the enemy object
	/// </summary>
	public override void Activate()
	{
		active = true;
	}
	/// <summary>
	/// Gets a DOTweenPath object sets path to the given path
	/// </summary>
	public override void GetPath(DOTweenPath newPath, float delay)
	{
		//Sets given path
		if (newPath != null)
			path = transform.DOPath(GetWaypoints(newPath.wps), speed, newPath.pathType, PathMode.Ignore, newPath.pathResolution, newPath.pathColor).SetEase(newPath.easeType).OnComplete(Despawn).SetLoops(99, LoopType.Yoyo).SetSpeedBased().SetDelay(delay + UnityEngine.Random.Range(-2, 2));
	}
	public override void Move()
	{

	}
	/// <summary>
	/// Shot routines are started and stopped here directly because DoWeapon and StopWeapon are
	/// empty in this class.
	/// </summary>
	public override void CheckPause(bool pause)
	{
		if (pause)
		{
			active = false;
			if (path != null)
				path.Pause();
			foreach (UbhShotCtrl shotCtrl in shotControl)
			{
				shotCtrl.StopShotRoutine();
			}
		}
		else
		{
			active = true;
			if (path != null)
				path.Play();
			foreach (UbhShotCtrl shotCtrl in shotControl)
			{
				shotCtrl.StartShotRoutine();
			}
		}
	}
	public override void DoWeapon()
	{

	}
	public override void StopWeapon()
	{

	}
	/// <summary>
	/// Reduces HP of the enemy and invokes the die method if HP is 0.
	/// </summary>
	/// <param name="damage"> The damage of the laser that hits this enemy</param>
	public override void GetHit(float damage)
	{
		// isInvincible is an inspector option that this class never changes, so an invincible
		// blocker ignores every laser hit and shield tick.
		if (!active || isInvincible)
			return;
		HP-=damage;
		StartCoroutine(GetHitAnimation());
		if (HP <= 0)
		{
			Die();
		}
	}
	/// <summary>
	/// Check if the shield is near, if so starts the coroutine to rapidly reduce the enemy's HP
	/// </summary>
	/// <param name="isInShield"> Checks to see if the shield is near </param>
	public override void HitByShield(bool isInShield)
	{
		// The inShield flag stops a second damage loop from starting while in the shield;
		// leaving it stops the running loop.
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
		// One HP is lost every 0.2 s and the first tick is immediate, so a blocker with maxHP 10
		// dies on the tenth tick, about 1.8 s after entering.
		while(inShield)
		{
			GetHit(1);
			SpawnManager.instance.DoShieldExplosion(transform.position);
			yield return new WaitForSeconds(0.2f);
		}
	}
	/// <summary>
	/// Animation for damaged enemies, white color for a short period
	/// </summary>
	IEnumerator GetHitAnimation()
	{
		ChangeColor(true);
		yield return new WaitForSeconds(0.1f);
		ChangeColor(false);
	}
	/// <summary>
	/// Explodes the enemy, deactivates the path, triggers the explosion effect and sound, then despawns
	/// </summary>
	public override void Die()
	{
		// Clearing active first makes later laser or shield hits return early, so Die runs once.
		active = false;
		StopWeapon();
		Screenshakes.instance.EnemyDestroyed();
		SpawnManager.instance.DoEnemyExplosion(transform.position,explosionSize);
		SpawnManager.instance.DoScorePointSpawn(transform.position, value);
		SpawnManager.instance.DoScoreDisplay(transform.position + new Vector3(0, 1, 0), value);
		SoundScript.instance.PlayEnemyExplodeSound();
		Despawn();
	}
	/// <summary>
	/// Despawns the enemy and triggers the reset function to reset the path coroutines
	/// </summary>
	public override void Despawn()
	{
		// Despawn can come from the path's OnComplete, the layoutDeleter trigger or Die; this
		// guard turns any repeat call into a no-op.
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
		float randomValue = UnityEngine.Random.Range(0f, 1.01f);
		if (randomValue < 0.5f)
		{
			SpawnManager.instance.DoDropPoint(transform.position);
		}
	}
}
