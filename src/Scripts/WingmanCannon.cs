/*
 * Wingman gun mounted like the player's main cannon, but on its own last child. Its interval and
 * damage come from the saved WingMan_value stage: stage 2 gives 0.28 seconds and 30 damage.
 */
using UnityEngine;

public class WingmanCannon : Weapon
{
    Transform muzzle;

    public float[] shootIntervals = new float[] { 0.33f, 0.3f, 0.28f, 0.26f, 0.25f, 0.20f };
    public int[] Damages = new int[] { 10, 20, 30, 40, 50, 60 };

    private int stage = 0;

    protected override void Initialize()
    {
        base.Initialize();
        // Re-enables the component after the base disabled it; firing still waits for Activate.
        enabled = true;
        muzzle = transform_.GetChild(transform_.childCount - 1);
        transform_.position = muzzle.parent.position;
        transform_.parent = muzzle.parent;
        barrel = muzzle;
        barrel.rotation = Quaternion.identity;

    }

    protected override void Start()
    {
        bulletPool = PoolManager.Instance.GetPool(PoolManager.PooledObject.Bullet_Default);

        stage = PlayerPrefs.GetInt("WingMan_value", 0);
        shootInterval = shootIntervals[stage];
        damage = Damages[stage];
    }

}
