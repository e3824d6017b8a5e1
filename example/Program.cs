/*
 * Runs Level1 without a player and logs what happens until the level ends. Main registers the
 * scenes, attaches handlers through Listen before opening the scene, then steps frames one at a
 * time while it scripts the input: a press to start, steering via Pointer, then a release and a
 * second press. The static fields link the event handlers to the loop. When a handler sets ended,
 * the loop stops and Report prints the saved results. Main returns 0 on a level end and 1 if
 * MaxFrames passes first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the engine's part for one level: opens "Level1", feeds in what a player does (a press to start,
/// the pointer steering, a release and a press to pause and resume) and prints what the game's own objects
/// report, until GameController reaches LevelComplete or GameOver.
/// </summary>
public static class Program
{
    /// <summary>
    /// Caps the loop at this many frames; reaching it without a level end makes Main return 1.
    /// </summary>
    const int MaxFrames = 6000;

    /// <summary>
    /// Counts the frames stepped so far; the scripted release and press are keyed to its value.
    /// </summary>
    static int frame;
    /// <summary>
    /// Stays null until the LevelComplete or GameOver handler stores that event's name; the loop
    /// condition and Report both read it.
    /// </summary>
    static string ended;
    /// <summary>
    /// Set on a half-pause so that the unpause handler reports a resume only when it follows a
    /// release.
    /// </summary>
    static bool paused;

    /// <summary>
    /// Prefixes game time in a six-wide, two-decimal field, so 3.5 seconds prints as "[  3.50s]".
    /// </summary>
    static void Say(string text) { Console.WriteLine("[{0,6:0.00}s] {1}", Time.time, text); }

    public static int Main()
    {
        // Silences the game's own Debug logs, so the output holds only the Say lines.
        Debug.printLogs = false;
        // A fixed seed makes every run take the same random choices.
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Listen();

        Host.OpenScene("Level1");
        Scene scene = SceneManager.GetActiveScene();
        Say("opened " + scene.name + " (build index " + scene.buildIndex + ")");
        // Steps two frames before reading the player, which the spawner creates after the scene
        // opens.
        Host.Step(2);
        Player player = PlayerSpawner.Instance.Player;
        var cannon = player.GetComponentInChildren<MainCannon>();
        Say("player made: hp " + PlayerDamageable.Instance.maxHp
            + ", cannon damage " + cannon.damage + ", interval " + cannon.shootInterval);

        // The first press lands on the player itself, which GameController answers with
        // OnLevelBegin.
        Host.MoveMouse(Camera.main.WorldToScreenPoint(player.transform.position));
        Host.PressMouse();
        // seen holds enemies already reported, and phases holds boss phase names already
        // announced.
        var seen = new HashSet<GameObject>();
        var phases = new HashSet<string>();
        // This is the baseline for the star count, so later reports give the gain.
        int stars = PlayerPrefs.GetInt("Stars");
        while (ended == null && frame < MaxFrames)
        {
            frame++;
            // At frame 420 the pointer is released, which half-pauses. From frame 421 to 449 the
            // pointer is left still. At frame 450 the pause state is logged and a press at the
            // player resumes play.
            if (frame == 420) Host.ReleaseMouse();
            if (frame == 450)
            {
                Say("slow motion: time scale " + Time.timeScale.ToString("0.00") + ", pause menu shown: " + (GameObject.Find("PauseMenu") != null)
                    + ", ability buttons shown: " + (GameObject.Find("Abilities") != null));
                Host.MoveMouse(Camera.main.WorldToScreenPoint(player.transform.position));
                Host.PressMouse();
            }
            else if (frame < 420 || frame > 450)
            {
                Host.MoveMouse(Pointer(frame * Host.FrameTime));
            }
            Host.Step();

            // Enemies under both tags are gathered again on every frame.
            var now = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemy"));
            now.AddRange(GameObject.FindGameObjectsWithTag("CollidingEnemy"));
            foreach (GameObject enemy in now)
            {
                // HashSet.Add returns false for an enemy already reported, so each one is
                // announced once.
                if (!seen.Add(enemy)) continue;
                // An enemy whose grandparent sits under an object named "Phases" belongs to a boss
                // phase, and each phase name is announced only on its first enemy.
                Transform phase = enemy.transform.parent != null ? enemy.transform.parent.parent : null;
                if (phase != null && phase.parent != null && phase.parent.name == "Phases" && phases.Add(phase.name))
                {
                    Say("boss " + phase.name + " begins: its turrets come out");
                }
                Say("spawned " + enemy.name + " at " + Place(enemy.transform.position));
            }
            // Destroyed or inactive enemies are dropped, so a pooled enemy that comes back is
            // reported again.
            seen.RemoveWhere(go => !go || !go.activeInHierarchy);
            // Every 25 frames the saved stars are compared with the baseline; going from 10 to 13
            // prints "3 (saved 13)" and moves the baseline to 13.
            if (frame % 25 == 0 && PlayerPrefs.GetInt("Stars") != stars)
            {
                Say("stars collected: " + (PlayerPrefs.GetInt("Stars") - stars) + " (saved " + PlayerPrefs.GetInt("Stars") + ")");
                stars = PlayerPrefs.GetInt("Stars");
            }
        }

        if (ended == null)
        {
            Say("no level end within " + MaxFrames + " frames");
            return 1;
        }
        Report(scene.buildIndex);
        return 0;
    }

    /// <summary>The player's finger at t seconds: low on the screen, under the lowest live enemy in view (ahead of
    /// a plane), else sweeping gently from side to side.</summary>
    public static Vector3 Pointer(float t)
    {
        Camera camera = Camera.main;
        Vector3 centre = camera.transform.position;
        // With no target, x sweeps between -8 and 8 around the camera centre; lowest starts at
        // MaxValue so the first enemy that qualifies replaces it.
        float x = 8f * Mathf.Sin(t), lowest = float.MaxValue;
        foreach (string tag in new[] { "Enemy", "CollidingEnemy" })
        {
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag(tag))
            {
                Vector3 p = enemy.transform.position - centre;
                // Only enemies with an enabled Collider2D, between 5 below and 28 above the camera
                // centre, are candidates; the lowest one wins.
                if (enemy.GetComponent<Collider2D>().enabled && p.y < 28f && p.y > -5f && p.y < lowest)
                {
                    lowest = p.y;
                    // A colliding enemy is led along its facing: at relative x 3 with up.x 0.5,
                    // the finger goes to 3 + 3 = 6.
                    x = p.x + (tag == "CollidingEnemy" ? 6f * enemy.transform.up.x : 0f);
                }
            }
        }
        // The finger always sits 14.5 below the camera centre, in world z 0, converted to screen
        // coordinates.
        return camera.WorldToScreenPoint(new Vector3(centre.x + x, centre.y - 14.5f, 0f));
    }

    static string Place(Vector3 p) { return "(" + p.x.ToString("0.0") + ", " + p.y.ToString("0.0") + ")"; }

    static void Listen()
    {
        LevelManager.OnLevelBegin += count => Say("level has " + count + " enemies to destroy");
        // The jet's height is printed as its negated local z.
        GameController.OnLevelBegin += () => Say("level begun on the first press: camera moving " + ShmupCamera.Instance.isMoving
            + ", the jet descends from height " + -PlayerSpawner.Instance.Player.transform.Find("Jet").localPosition.z);
        GameController.OnHalfPaused += () => { paused = true; Say("released: half-paused"); };
        // The flag is cleared after every unpause, so a press without an earlier release logs
        // nothing.
        GameController.OnHalfUnpaused += () => { if (paused) Say("pressed again: resumed, time scale " + Time.timeScale.ToString("0.00")); paused = false; };
        Damageable.OnDamageableDied += go => Say("destroyed " + go.name + " at " + Place(go.transform.position));
        PlayerDamageable.OnDamageTaken += ratio => Say("player hit: hp " + (int)(ratio * 100) + " %");
        FireRatePickup.OnFireratePickedUp += () => Say("fire-rate pickup collected");
        EnemyBoss.OnBossDied += () => Say("boss died");
        Player.OnPlayerLeaving += () => Say("the player dashes away");
        // These two handlers end the loop at its next check.
        GameController.OnLevelComplete += () => ended = "LevelComplete";
        GameController.OnGameOver += () => ended = "GameOver";
    }

    /// <summary>
    /// Saved objectives are keyed by build index; Level1 is registered third, so its kill flag is
    /// read as "2_KillObjective".
    /// </summary>
    static void Report(int index)
    {
        Say("GameController reached " + ended + "; the level end menu shows " + InGameUI.Instance.txtStars.text + " stars this level");
        Say("enemies destroyed: " + ObjectiveManager.Instance.DestroyedEnemyPercent().ToString("0") + " %, player took damage: "
            + ObjectiveManager.Instance.HasTakenDamage() + ", bomb targets " + ObjectiveManager.Instance.BombedTargetCount() + "/" + ObjectiveManager.Instance.TotalBombTargetCount());
        foreach (string objective in new[] { "KillObjective", "NoDamageObjective", "BombObjective" })
        {
            Say("objective " + objective + " saved: " + PlayerPrefs.GetInt(index + "_" + objective));
        }
        // currentLevel defaults to 1 when it was never saved.
        Say("saved stars " + PlayerPrefs.GetInt("Stars") + ", currentLevel (levels unlocked) " + PlayerPrefs.GetInt("currentLevel", 1)
            + ", rate flag " + PlayerPrefs.GetInt("Rated"));
    }
}
