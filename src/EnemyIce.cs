/*
 * A pooled enemy that turns to face the player and fires only while the player is more than 2
 * units below it. Spawn adds it to EnemyManager's live list, refills HP and starts the weapons.
 * Activate then lets it take hits and switch fire on and off, and GetPath gives it an optional
 * looping path. Damage comes from direct hits or from a repeating shield routine. Die plays the
 * effects, score and sound, then Despawn removes it from the list and returns it to the "Enemies"
 * pool.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using PathologicalGames;

public class EnemyIce : EnemyClass {

	[Header("Options")]
	public bool isInvincible;
	/// <summary>
	/// True while a shield damage routine runs, so a second contact can't start another one.
	/// </summary>
	bool inShield;
	Coroutine shieldRoutine;
	public ExplosionSize explosionSize;

	Transform player;

	public override void Reset () {
		//stop the path movement
		if(path != null)
			path.Kill();
		inShield = false;
	}

	public override void Spawn () {
		EnemyManager.instance.curEnemiesInGame.Add(this);
		// Stays inactive until Activate, so GetHit does nothing before then and Update leaves the
		// weapons as they are.
		active = false;
		ChangeColor(false);
		HP = maxHP;
		DoWeapon();

		if(GameConfig.instance.player != null)
			player = GameConfig.instance.player.transform;
	}

	void Update () {
		Move ();

		if(!player || !active)
			return;

		// Fires only when the player is lower by more than 2 units, e.g. enemy at y=5 fires while
		// the player's y is below 3.
		if(player.transform.position.y < transform.position.y - 2){
			DoWeapon();
		}else{
			StopWeapon();
		}
	}

	public override void Activate () {
		active = true;
	}

	public override void GetPath (DOTweenPath newPath, float delay) {

		if(newPath != null){
			// Speed-based, so speed is units per second; Yoyo with 99 loops runs the path back and
			// forth 99 times.
			path = transform.DOPath (GetWaypoints (newPath.wps), speed, newPath.pathType, PathMode.Ignore, newPath.pathResolution, newPath.pathColor)
				.SetEase (newPath.easeType)
					.SetSpeedBased ()
					.SetLoops (99, LoopType.Yoyo)
					.SetDelay (delay);
		}
	}

	public override void Move () {
		if(player == null){
			return;		
		}


		// Builds a rotation pointing away from the player; clearing x and y keeps only the spin
		// about z, and Slerp with deltaTime turns toward it gradually each frame.
		Quaternion lookRot = Quaternion.LookRotation(transform.position - player.position, Vector3.right);
		lookRot.x = 0;
		lookRot.y = 0;
		transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Time.deltaTime);
	}

	public override void CheckPause (bool pause) {
		if(pause){
			// Clearing active also makes GetHit ignore damage while paused.
			active = false;
			if(path != null)
				path.Pause();
			StopWeapon();
		}else{
			active = true;
			if(path != null)
				path.Play();
			DoWeapon();
		}
	}

	public override void DoWeapon () {
		for(int i=0; i<shotControl.Length; i++){
			shotControl[i].StartShotRoutine();
		}
	}

	public override void StopWeapon () {
		for(int i=0; i<shotControl.Length; i++){
			shotControl[i].StopShotRoutine();
		}
	}

	public override void GetHit (float damage) {
		if(!active || isInvincible)
			return;

		HP -= damage;
		StartCoroutine(GetHitAnimation());
		if(HP <= 0)
			Die();
	}

	/*
	 * Called when the enemy collides with a shield
	 */
	public override void HitByShield (bool isInShield) {
		// Leaving the shield clears the flag, which also ends the while loop in GetHitByShield.
		if(!isInShield){
			inShield = false;
			StopCoroutine(shieldRoutine);
			return;
		}
		
		if(inShield)
			return;
		
		inShield = true;
		shieldRoutine = StartCoroutine(GetHitByShield());
	}

	/// <summary>
	/// Deals 1 damage every 0.2 s, 5 per second: with maxHP 3 the hits land at 0, 0.2 and 0.4 s and
	/// the third kills it. The explosion effect still spawns when GetHit ignores the damage.
	/// </summary>
	IEnumerator GetHitByShield () {
		while(inShield){
			GetHit(1);
			SpawnManager.instance.DoShieldExplosion(this.transform.position);
			yield return new WaitForSeconds(0.2f);
		}
	}

	IEnumerator GetHitAnimation () {
		ChangeColor(true);
		yield return new WaitForSeconds(0.1f);
		ChangeColor(false);
	}

	public override void Die () {
		active = false;
		StopWeapon();
		Screenshakes.instance.EnemyDestroyed();
		SpawnManager.instance.DoEnemyExplosion(transform.position, explosionSize);
		SpawnManager.instance.DoScorePointSpawn(transform.position, value);
		SpawnManager.instance.DoScoreDisplay(transform.position + new Vector3(0,1,0), value);
		SoundScript.instance.PlayEnemyExplodeSound();
		Despawn();
	}
	
	/*
	 * Must despawn enemy to be sure they're deleted from the game
	 */
	public override void Despawn () {
		
		// Returns if the enemy is not in the pool's spawned set, so a second Despawn call does
		// nothing.
		if(!PoolManager.Pools["Enemies"].IsSpawned(this.transform))
			return;
		
		Reset();
		EnemyManager.instance.curEnemiesInGame.Remove(this);
		PoolManager.Pools["Enemies"].Despawn(this.transform);
	}

	void DropPoint () {
		float chance = Random.Range(0f, 1.01f);
		if(chance < 0.5f){
			SpawnManager.instance.DoDropPoint(transform.position);
		}
	}
}
