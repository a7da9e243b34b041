/*
 * Holds the enemy that owns a damaging object; BulletBoss2Control.Init sets it.
 */
using UnityEngine;

public class DamageEnemyControl : MonoBehaviour
{
	public EnemyBase EBase;
}
