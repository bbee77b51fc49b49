/*
 * Scene-wide registry of enemy prefabs and of the enemies now alive. Awake sets the static
 * instance. Enemies add themselves to curEnemiesInGame when spawned and remove themselves on
 * despawn. The manager sends pause state to each one, destroys them all at once, and reports how
 * many there are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour {

	public static EnemyManager instance;

	public GameConfig gameConfig;

	[Header("Enemy Prefabs")]
	public EnemyClass[] Arrows;
	public EnemyClass[] Blockers;
	public EnemyClass[] Torrets;
	public EnemyClass[] Ice;
	public EnemyClass[] DoubleIce;
	public EnemyClass[] Quad;
	public EnemyClass[] Ghosts;
	public EnemyClass[] Rotator;
	public EnemyClass[] Stack;

	[Header("Boss Prefabs")]
	public EnemyClass ArrowBoss;
	public EnemyClass IceBoss;
	public EnemyClass WhaleBoss;
	public EnemyClass[] EndBoss;

	[Header("Enemies")]
	public List<EnemyClass> curEnemiesInGame = new List<EnemyClass>();

	void Awake () {
		instance = this;
	}

	public void PauseEnemies (bool gamePaused) {
		for(int i=0; i<curEnemiesInGame.Count; i++){
			// Skips entries whose objects were already destroyed, since Unity treats them as null.
			if(curEnemiesInGame[i])
				curEnemiesInGame[i].CheckPause(gamePaused);
		}
	}

	public void DeleteEnemies () {
		for(int i=0; i<curEnemiesInGame.Count; i++){
			if(curEnemiesInGame[i])
				Destroy(curEnemiesInGame[i].gameObject);
		}

		curEnemiesInGame.Clear();
	}

	public int CheckEnemiesInGame () {
		return curEnemiesInGame.Count;
	}
}
