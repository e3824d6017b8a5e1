/*
 * Builds the prologue: the usual level setup, extra dialogue and effect sounds, a strip at y 20
 * that disables the player's weapons with timed subtitles, an eject trigger at y 80, and a
 * cutscene loader at y 110. Its inactive cutscene child carries an Animation clip whose events
 * fire in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prologue scene, a level built from the level's builders: across the player's way a disabler knocks out
/// the weapons (the subtitles follow the dialogue), higher up the pilot ejects, and the cutscene loader opens
/// the ending cutscene, which plays when it comes on and whose animation events end the prologue.
/// </summary>
public static partial class Scenes
{
    public static void Prologue()
    {
        Layers();
        GameObject camera = CameraRig();
        Managers();
        // The AudioManager comes from Managers(); its clips are extended rather than replaced, so
        // the clips already there keep their indices and the five new ones follow them.
        var audio = GameObject.Find("AudioManager").GetComponent<AudioManager>();
        var clips = new List<AudioClip>(audio.clips);
        clips.AddRange(Array.ConvertAll(new[] { "DooranDialogue", "YaHosein", "Ejlas Explosion", "Saeghe", "Missile2" }, n => Sound(n)));
        audio.clips = clips.ToArray();
        Pools(LevelPools());
        // The player is built from debug stats instead of an upgrade table.
        PlayerSpawner(PlayerPrefab(), DebugStats(), null);
        InGameUI ui = Hud();
        Objectives(70f);

        var disabler = Make("PlayerWeaponDisabler", null, typeof(BoxCollider2D), typeof(PlayerWeaponDisabler));
        disabler.transform.position = new Vector3(0f, 20f, 0f);
        // A 50 by 2 strip lies across the player's whole way, so it cannot be flown past.
        disabler.GetComponent<BoxCollider2D>().size = new Vector2(50f, 2f);
        var subtitle = Ui("Subtitle", ui.transform, 360f, 200f, 600f, 100f, typeof(Text), typeof(Animator), typeof(SubtitleCutScene));
        subtitle.GetComponent<Animator>().enabled = false;
        subtitle.GetComponent<SubtitleCutScene>().subtitles = Array.ConvertAll(new[] { "دوران، سلاح‌هایت از کار افتاد", "به پایگاه برگرد" }, Fa.faConvert);
        // One ShowNext event per subtitle, 2 seconds apart at 2 and 4 seconds, in a 6-second clip.
        subtitle.GetComponent<Animator>().defaultClip = Events("Subtitles", 2f, "ShowNext", "ShowNext");

        var eject = Make("Eject", null, typeof(BoxCollider2D), typeof(Eject));
        eject.transform.position = new Vector3(0f, 80f, 0f);
        eject.GetComponent<Eject>().ejectParticle = Prefab("EjectParticle", typeof(ParticleSystem));

        var onAir = Make("OnAirCamera", camera.transform, typeof(Camera));
        var loader = Make("CutSceneLoader", null, typeof(BoxCollider2D), typeof(CutSceneLoader));
        loader.transform.position = new Vector3(0f, 110f, 0f);
        loader.GetComponent<CutSceneLoader>().OnAirCamera = onAir;
        var cutScene = Make("CutScene", loader.transform);
        // The cutscene stays inactive, and so does not run, until the loader turns it on.
        cutScene.SetActive(false);
        var end = Make("PrologueEnd", cutScene.transform, typeof(AudioSource), typeof(PrologueEndCutScene));
        // Seven events 0.5 seconds apart, from 0.5 to 3.5 seconds in a 4-second clip, with
        // LoadScene always last.
        end.AddComponent<Animation>().AddClip(Events("PrologueEnd", 0.5f, "Explosion", "ExpAudio", "slowMotion", "music", "ThunderSound", "resetTimeScale", "LoadScene"), "PrologueEnd");
        var script = end.GetComponent<PrologueEndCutScene>();
        script.cutsceneCamera = Make("CutsceneCamera", end.transform, typeof(Camera));
        script.cutsceneCamera.SetActive(false);
        script.anim = Make("Drone", end.transform, typeof(Animator)).GetComponent<Animator>();
        script.anim.enabled = false;
        script.particle = Make("Explosion", end.transform, typeof(ParticleSystem));
        script.particle.SetActive(false);
        script.explosionAudio = Sound("Ejlas Explosion");
        script.Music = Sound("PrologueMusic");
    }
}
