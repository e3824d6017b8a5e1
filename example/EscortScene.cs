using UnityEngine;
using UnityEngine.UI;
using Pool = PoolManager.PooledObject;

/// <summary>
/// A short escort level (Level2), built from the level's builders: the escort flies up ahead of the player along its
/// pattern (its bar on the HUD, its status on the level end menu), a tank ahead aims at the escort, two ground
/// targets wait to be bombed, and a level end marker stands in for the boss. The player is made from the hangar's
/// upgrade table.
/// </summary>
public static partial class Scenes
{
    public static void EscortLevel()
    {
        Layers();
        CameraRig();
        Managers();
        Pools(LevelPools());
        PlayerSpawner(PlayerPrefab(), null, Upgrades());
        InGameUI ui = Hud();
        Objectives(70f);
        var waves = Make("LevelManager", null, typeof(LevelManager));
        TankSpawner(waves.transform, new Vector3(0f, 60f, 0f)).GetComponent<TrackerModifier>().targetType = Enums.EnemyTargetType.Escort;
        GroundTarget(new Vector3(0f, 20f, 0f));
        GroundTarget(new Vector3(6f, 25f, 0f));
        Make("LevelEndMarker", null, typeof(BoxCollider2D), typeof(LevelEndMarker)).transform.position = new Vector3(0f, 40f, 0f);

        var spawner = EscortSpawner(new Vector3(0f, 31f, 0f), 20);
        var bar = Ui("EscortBar", ui.transform, 360f, 1180f, 200f, 30f, typeof(Image));
        Clips(bar, "EscortHit");
        Ui("Fill", bar.transform, 0f, 0f, 200f, 30f, typeof(Image)).GetComponent<Image>().fillAmount = 0f;
        Set(bar.AddComponent<EscortVisual>(), "patternSpawner", spawner);
        var status = Ui("EscortStatus", ui.transform.Find("LevelEndMenu"), 0f, 560f, 120f, 120f, typeof(Image), typeof(EscortStatus));
        status.GetComponent<EscortStatus>().escortCompeleted = Sprite("ObjectiveDone");
    }

    /// <summary>Spawns the escort (tag "Escort") when the top edge reaches it: from 25 units below, straight up at the camera's speed.</summary>
    public static PatternSpawnerFromPrefab EscortSpawner(Vector3 position, int hp)
    {
        var escort = Prefab("Escort", typeof(BoxCollider2D), typeof(MeshFilter), typeof(MeshRenderer), typeof(PatternFollower), typeof(EscortDamageable));
        escort.tag = "Escort";
        escort.layer = PlayerLayer;
        escort.GetComponent<BoxCollider2D>().size = new Vector2(3f, 3f);
        escort.GetComponent<MeshFilter>().mesh = new Mesh { name = "Escort" };
        var damageable = escort.GetComponent<EscortDamageable>();
        damageable.explosionPrefabID = Pool.VFX_Explosion_Air;
        Set(damageable, "swapMesh", new Mesh { name = "EscortWreck" });
        Set(damageable, "swapMaterial", new Material { name = "EscortWreck" });

        var go = Make("EscortSpawner", null, typeof(BoxCollider2D));
        go.transform.position = position;
        float[] ys = { -25f, 300f };
        for (int i = 0; i < ys.Length; i++)
        {
            var point = Make("P" + i, go.transform);
            point.transform.localPosition = new Vector3(0f, ys[i], 0f);
            Make("H" + i, point.transform).transform.localPosition = new Vector3(0f, -10f, 0f);
        }
        go.AddComponent<CubicBezier>();
        var spawner = go.AddComponent<PatternSpawnerFromPrefab>();
        Set(spawner, "spawnPrefab", escort);
        spawner.maxHp = hp;
        return spawner;
    }

    /// <summary>A ground target to bomb: a loot crate counted by the bomb objective.</summary>
    public static GameObject GroundTarget(Vector3 position)
    {
        var target = Make("GroundTarget", null, typeof(BoxCollider2D));
        target.transform.position = position;
        target.layer = EnemyLayer;
        target.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        var crate = target.AddComponent<LootDropper>();
        crate.maxHp = 40;
        Set(crate, "lootIDs", new[] { Pool.Pickup_Star });
        Set(crate, "lootChances", new[] { 1 });
        target.AddComponent<BombTarget>();
        return target;
    }
}
