/*
 * Collects level statistics that the objective and status scripts read through the static
 * Instance. These are the total enemy count from LevelManager's level-begin event, the kills, the
 * bomb targets and whether the player was hit. Each counter only rises.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveManager : MonoBehaviour {

	private int totalEnemyCount;
	private int totalBombTargetCount;
	private int bombedTargetCount;
	private bool hasTakenDamage;
	private int enemyKillCount;

	public List<Objective> objectives;

	private static ObjectiveManager instance;

	public static ObjectiveManager Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Only the first instance is kept. The level-begin handler is attached here and the other
	/// three in Start, and all four are removed in OnDestroy.
	/// </summary>
	private void Awake() {
		if (null == instance) {
			instance = this;
		}
		LevelManager.OnLevelBegin += SetEnemyCount;
	}

	public bool HasTakenDamage() {
		return hasTakenDamage;
	}

	public int TotalEnemyCount() {
		return totalEnemyCount;
	}

	public int BombedTargetCount() {
		return bombedTargetCount;
	}

	public int TotalBombTargetCount() {
		return totalBombTargetCount;
	}

	private void Start () {
		Damageable.OnDamageableDied += UpdateDeadEnemies;
		PlayerDamageable.OnDamageTaken += TakeDamage;
		BombTarget.OnSomeTargetBombed += TargetBombed;
	}

	private void OnDestroy() {
		Damageable.OnDamageableDied -= UpdateDeadEnemies;
		PlayerDamageable.OnDamageTaken -= TakeDamage;
		LevelManager.OnLevelBegin -= SetEnemyCount;
		BombTarget.OnSomeTargetBombed -= TargetBombed;
	}

	private void SetEnemyCount(int enemyCount) {
		totalEnemyCount = enemyCount;
	}

	public void IncreaseBombTargetCount() {
		totalBombTargetCount++;
	}

	private void TakeDamage(float hpRatio) {
		if(!hasTakenDamage) {
			hasTakenDamage = true;
		}
	}

	/// <summary>
	/// Only deaths of objects with an EnemyBase component count as kills.
	/// </summary>
	private void UpdateDeadEnemies(GameObject go) {
		if (null != go.GetComponent<EnemyBase> ()) {
			enemyKillCount ++;
		}
	}

	/// <summary>
	/// With 7 kills out of 10 enemies this returns 70. With a total of 0, the float division gives
	/// infinity, or NaN if there are also no kills.
	/// </summary>
	public float DestroyedEnemyPercent() {
		return 100.0f * enemyKillCount / totalEnemyCount;
	}

	private void TargetBombed() {
		bombedTargetCount ++;
	}
}
