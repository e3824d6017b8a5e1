using UnityEngine;

public class EnemySlave : EnemyBase
{
    [HideInInspector]
    public EnemyBoss master;

    protected override void Initialize()
    {
        base.Initialize();

        // to prevent from showing up on wrong places
        Deactivate();
    }

    public override void Die()
    {
        // master must be set. SlaveDied removes the boss's handler first, so the event raised in
        // base.Die does not count this slave again.
        master.SlaveDied(this);
        base.Die();
    }
}
