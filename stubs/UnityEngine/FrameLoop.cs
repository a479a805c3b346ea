// A plain stand-in for the Unity engine's frame loop: calls each active behaviour's Awake and
// Start once and its Update every frame, found by name as the engine does.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class FrameLoop
    {
        private static readonly List<Component> components = new List<Component>();
        private static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        /// <summary>
        /// Drops the objects of the scene before, as loading a new scene does.
        /// </summary>
        public static void NewScene()
        {
            components.Clear();
            awoken.Clear();
            started.Clear();
            Application.Reset();
            Input.EndFrame();
        }

        /// <summary>
        /// Runs frames, paced by Application.targetFrameRate, until Application.Quit().
        /// </summary>
        public static void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (Frame())
            {
                int frameRate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
                int wait = 1000 / frameRate - (int)clock.ElapsedMilliseconds;
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
                clock.Restart();
            }
        }

        /// <summary>
        /// Runs one frame; after a frame in which Application.Quit() was called, raises
        /// Application.quitting and returns false.
        /// </summary>
        public static bool Frame()
        {
            List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().Where(behaviour => behaviour.gameObject.activeSelf).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (awoken.Add(behaviour))
                {
                    Call(behaviour, "Awake");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.enabled && started.Add(behaviour))
                {
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.enabled)
                {
                    Call(behaviour, "Update");
                }
            }
            Input.EndFrame();
            return !Application.EndFrame();
        }

        internal static void Add(Component component)
        {
            components.Add(component);
        }

        internal static T Find<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
