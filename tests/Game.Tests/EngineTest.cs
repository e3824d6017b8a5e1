using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from a fresh engine, with no scene and cleared PlayerPrefs.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            Host.Reset();
        }

        public void Dispose()
        {
            Host.Reset();
        }

        protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

        /// <summary>Presses and releases the pointer over the object, as a player's tap.</summary>
        protected static void Click(GameObject target)
        {
            Host.MoveMouse(Camera.main.WorldToScreenPoint(target.transform.position));
            Host.PressMouse();
            Host.Step();
            Host.ReleaseMouse();
            Host.Step();
        }

        protected static void Escape()
        {
            Host.PressKey(KeyCode.Escape);
            Host.Step();
            Host.ReleaseKey(KeyCode.Escape);
            Host.Step();
        }

        /// <summary>In the menu's level select: taps the start button, waits out the loading, then goes to the level
        /// as the pilot's name button does.</summary>
        protected static void StartLevel(float loading)
        {
            Click(GameObject.Find("StartLevelBt"));
            Host.Step((int)(loading / Host.FrameTime));
            GameObject.Find("Menu").GetComponent<Menu>().GoToLevel();
            Host.Step(2);
        }
    }
}
