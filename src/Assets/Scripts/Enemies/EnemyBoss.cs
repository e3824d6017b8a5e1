/*
 * A boss that fights in phases. Each child of its Phases child is one phase holding WeaponSlots
 * whose weapons are enemies. The first child is stored at the highest index and runs first. When
 * every slave in the current phase has died, that phase is hidden and the next one starts. After
 * the last phase, the boss enlists itself and enables its own collider. A Mobile boss also moves
 * up by speed every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using MessageDispatcher = Messaging.MessageDispatcher;
using EventNames = GameEvent.EventNames;

public class EnemyBoss : EnemyBase
{
	public enum BossType
	{
		Mobile, Stationary
	}

	public static event GameEvent.Empty OnBossDied;

	public bool isBoss = true;
	protected EnemyBase[] slaves;
	public BossType type;
	public float speed = 10;

	int currentPhase;
	int phaseCount;
	List<WeaponSlot>[] phases;
	LevelEndMarker endMarker;

	int[] slaveCount;

	protected override void Initialize()
	{
		base.Initialize();

		endMarker = GetComponentInChildren<LevelEndMarker>();

		RegisterSlaves();
	}

	void RegisterSlaves()
	{
		Transform phasesParentTransform = transform.FindChild("Phases");

		if (!phasesParentTransform)
		{
			// With no phases, ActivatePhase makes the boss itself a target at once.
			currentPhase = -1;
			return;
		}

		phaseCount = phasesParentTransform.childCount;

		slaveCount = new int[phaseCount];
		phases = new List<WeaponSlot>[phaseCount];
		for (int i = 0; i < phaseCount; i++)
		{
			var phase = phasesParentTransform.GetChild(i);

			int childCount = phase.transform.childCount;
			// Indices are reversed: with 3 children, child 0 becomes phase 2, which is activated
			// first, and phases count down to 0.
			int phaseNum = phaseCount - 1 - i;
			// Counts every child, whether or not it has a WeaponSlot.
			slaveCount[phaseNum] = childCount;

			phases[phaseNum] = new List<WeaponSlot>();

			for (int k = 0; k < childCount; k++)
			{
				GameObject go = phase.transform.GetChild(k).gameObject;
				WeaponSlot ws = go.GetComponent<WeaponSlot>();

				if (ws)
				{
					phases[phaseNum].Add(ws);
				}
			}
		}

		currentPhase = phaseCount - 1;

		Deactivate(true);
	}

	protected override void Start()
	{
		if (isBoss)
		{
			MessageDispatcher.Instance.DispatchEvent(EventNames.BossFight, -1);
		}

		// The collider stays off until ActivatePhase reaches -1 and calls Activate.
		_collider.enabled = false;

		ActivatePhase();
	}

	protected override void Update()
	{
		base.Update();
		
		if(type == BossType.Mobile)
		{
			_transform.Translate(speed * Time.deltaTime * Vector3.up);
		}
	}

	public override void Die()
	{
		if (isBoss)
		{
			MessageDispatcher.Instance.DispatchEvent(EventNames.BossDied, -1);
			if (OnBossDied != null)
			{
				OnBossDied();
			}
		}

		if (endMarker)
		{
            // Detached before the base Die runs, so the marker no longer moves with the boss.
            endMarker.transform.parent = null;
		}

		base.Die();
	}

	public void SlaveDied(EnemyBase slave)
	{
		slave.OnEnemyDied -= SlaveDied;

		// Decrements first; at zero the phase's slots are hidden and the next lower phase starts.
		if (--slaveCount[currentPhase] == 0)
		{
			for (int i = 0; i < phases[currentPhase].Count; i++)
			{
				phases[currentPhase][i].gameObject.SetActive(false);
			}

			currentPhase--;
			ActivatePhase();
		}
	}

	void ActivatePhase()
	{
		if (currentPhase < 0)
		{
			EnemyRegistry.Instance.Enlist(_transform);
			Activate();
		}
		else
		{
			for (int i = 0; i < phases[currentPhase].Count; i++)
			{
				phases[currentPhase][i].Initialize();

				Weapon w = phases[currentPhase][i].GetWeapon();
				EnemyBase eb = w.GetComponent<EnemyBase>();
				EnemyRegistry.Instance.Enlist(eb.GetTransform());
				// The slot's hp is applied before Reset so the slave starts with it.
				eb.maxHp = phases[currentPhase][i].maxHp;
				eb.Reset();

				eb.OnEnemyDied += SlaveDied;

				w.Reset();

				phases[currentPhase][i].Modify();

				w.Activate();
			}
		}
	}

	//overriding to prevent this event from dectivating the boss
	protected override void OnTriggerExit2D(Collider2D collider)
	{
	   
	}
}
