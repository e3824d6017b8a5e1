using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from a fresh engine, with no scene and cleared PlayerPrefs.</summary>
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// Resetting on both ends keeps scenes and PlayerPrefs from leaking between tests. The
        /// assembly attribute keeps tests serial, because they share the static Host.
        /// </summary>
        protected EngineTest()
        {
            Host.Reset();
        }

        public void Dispose()
        {
            Host.Reset();
        }

        protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

        /// <summary>Presses and releases the pointer over the object, as a player's tap: at its place on a screen canvas,
        /// else where the main camera sees it.</summary>
        protected static void Click(GameObject target)
        {
            Canvas canvas = target.GetComponentInParent<Canvas>();
            // Only an overlay canvas places its objects in screen coordinates.
            bool onScreen = canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay;
            Host.MoveMouse(onScreen ? target.transform.position : Camera.main.WorldToScreenPoint(target.transform.position));
            Host.PressMouse();
            // A step between press and release lets the press register in a frame of its own.
            Host.Step();
            Host.ReleaseMouse();
            Host.Step();
        }

        protected static void Tap(string name) { Click(GameObject.Find(name)); }

        /// <summary>Presses the key for a frame, then releases it.</summary>
        protected static void Key(KeyCode key)
        {
            Host.PressKey(key);
            Host.Step();
            Host.ReleaseKey(key);
            Host.Step();
        }

        /// <summary>In the menu's level select: taps the start button, waits out the loading and the pilot's name
        /// coming down, then taps the name.</summary>
        protected static void StartLevel(float loading)
        {
            Tap("StartLevelBt");
            // Waits the loading time plus one second, converted to whole frames.
            Host.Step((int)((loading + 1f) / Host.FrameTime));
            Tap("Pilot");
            Host.Step();
        }
    }
}
