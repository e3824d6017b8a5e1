/*
 * An EnemyBase with no additions; all its behaviour is inherited.
 */
using UnityEngine;

public class EnemyNormal : EnemyBase
{
}
