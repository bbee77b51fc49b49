/*
 * Controls a boss that sits in the scene, spinning endlessly from Start and running MoveBehaviours
 * every frame through Update and Move. Spawn registers it with EnemyManager and refills HP.
 * GetPath can add a speed-based local path tween, which CheckPause pauses and resumes along with
 * the active flag. GetHit subtracts damage only while active and not invincible, then Die plays
 * effects and Despawn unregisters and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BossEndCircle : EnemyClass
{
	//This boss doesn't spawn, they are already in the game already. This script is for the control part of the boss.
	public int bossNumber;
	public bool reverse;

	[Header("Options")]
	public bool isInvincible;

	public ExplosionSize explosionSize;

	/// <summary>
	/// Only the path tween built by GetPath is killed here.
	/// </summary>
	public override void Reset()
	{
		if(path != null)
        {
			path.Kill();
		}
	}
	public void Start()
    {
		if(reverse == false)
        {
			// Incremental loops add 180 degrees per cycle, so after three loops the boss has
			// turned 540 degrees; the reverse branch turns the other way and more slowly, 5
			// seconds per half turn instead of 4.
			transform.DOLocalRotate(new Vector3(0, 0, 180), 4.0f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
		}
		else
        {
			transform.DOLocalRotate(new Vector3(0, 0, -180), 5.0f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
		}
    }
	public override void Spawn()
	{
		EnemyManager.instance.curEnemiesInGame.Add(this); //Add to certain list in Enemymanager (to differentiate if enemy)
		ChangeColor(false); //Change to the original colour
		HP = maxHP;//Assign enemy HP to the maximum HP
		active = true;
	}

	private void Update()
	{
		Move();
	}

	public override void Activate()
    {
		active = true;
		transform.SetParent(GameConfig.instance.Mover.transform);
	}


	public override void GetPath(DOTweenPath newPath, float delay) //Get the destination route to move
	{
		if (newPath != null)
		{
			path = transform.DOLocalPath(GetWaypointsBoss(newPath.wps), speed, newPath.pathType, PathMode.Ignore, newPath.pathResolution, newPath.pathColor).SetEase(newPath.easeType).SetSpeedBased(true).SetLoops(0, LoopType.Restart).SetDelay(delay).OnComplete(OnPathComplete);
        }
	}

	void OnPathComplete()
    {
		Debug.Log("aaaaa");
    }

	/// <summary>
	/// Offsets every waypoint so the path starts at the boss's current local position. For example,
	/// boss at (2,0,0) and first waypoint (0,5,0) give difference (2,-5,0), so (1,1,0) becomes
	/// (3,-4,0). The list is changed in place and needs at least one entry.
	/// </summary>
	public Vector3[] GetWaypointsBoss(List<Vector3> wps)
	{
		Vector3 difference = transform.localPosition - wps[0];

		//Move the destination to the position of the enemy
		for (int i = 0; i < wps.Count; i++)
		{
			wps[i] += difference;
		}

		return wps.ToArray();
	}

	public override void Move()
	{
		MoveBehaviours();
	}

	public override void CheckPause(bool pause)
	{
		if (pause == true)
		{
			active = false;

			if (path != null)
			{
				path.Pause(); //Pause the enemy from moving
			}
		}
		else
		{
			active = true;

			if (path != null)
			{
				path.Play(); //Continue the enemy movement
			}
		}
	}

    public override void DoWeapon()
	{
		foreach (var ctrl in shotControl)
		{
			ctrl.StartShotRoutine();
		}
	}

	public override void StopWeapon()
	{
		foreach (var ctrl in shotControl)
		{
			ctrl.StopShotRoutine();
		}
	}

	public override void GetHit(float damage)
	{
		// Hits are ignored before Spawn or Activate, while paused, after Die, or when invincible.
		if (active != true || isInvincible == true)
		{
			return;
		}

		HP -= damage;

		StartCoroutine(GetHitAnimation()); //Activate Hit Animation

		if (HP <= 0)
		{
			Die();
		}
	}

	public override void HitByShield(bool isInShield)
	{

	}

	IEnumerator GetHitAnimation()
	{
		ChangeColor(true); //Change to white

		yield return new WaitForSeconds(0.1f);

		ChangeColor(false); //Change to the original colour
	}

	public override void Die()
	{
		active = false;

		StopWeapon();

		// Effects use transform.position before Despawn destroys the object.
		Screenshakes.instance.EnemyDestroyed();

		SpawnManager.instance.DoEnemyExplosion(transform.position, explosionSize);
		SpawnManager.instance.DoScorePointSpawn(transform.position, value);
		SpawnManager.instance.DoScoreDisplay(transform.position + new Vector3(0, 1, 0), value);

		SoundScript.instance.PlayEnemyExplodeSound();
		// Integer Random.Range excludes the upper bound, so offsets run from -10 to 9.
		SpawnManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
		SpawnManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));

        Despawn();
	}

	public override void Despawn()
	{
		// Removing first keeps EnemyManager's list free of destroyed enemies.
		EnemyManager.instance.curEnemiesInGame.Remove(this);

		Destroy(gameObject);
	}

	void DropPoint()
	{
		// Five drop points scatter by the same integer offsets as the glitch effects.
		SpawnManager.instance.DoDropPoint(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
		SpawnManager.instance.DoDropPoint(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
		SpawnManager.instance.DoDropPoint(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
		SpawnManager.instance.DoDropPoint(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
		SpawnManager.instance.DoDropPoint(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
	}
}
