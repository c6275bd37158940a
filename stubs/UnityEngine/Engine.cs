// A stand-in for the Unity engine, not Unity: the host's loop. It runs Unity's messages in
// Unity's order, one fixed step per frame, and loads the scenes the host registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int activeScene = -1;
        internal static int? sceneToLoad;
        static List<Component> toAwake;
        static bool inFrame;

        internal static List<Component> Live() =>
            objects.Where(o => o && o.activeSelf).SelectMany(o => o.components).Where(c => c).ToList();

        internal static void Added(Component component)
        {
            if (toAwake != null)
            {
                toAwake.Add(component);
            }
            else
            {
                Send(component, "Awake");
            }
        }

        // Calls a script's message by name, private or public, as Unity does; an exception is
        // printed and the frame goes on.
        internal static void Send(Component component, string message, params object[] args)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void Send(GameObject target, string message, object arg)
        {
            foreach (Component component in target.components.ToList())
            {
                Send(component, message, arg);
            }
        }

        public static void RunFrame()
        {
            inFrame = true;
            foreach (Component component in Live().Where(c => !c.started))
            {
                component.started = true;
                Send(component, "Start");
            }
            // Here each frame gets one FixedUpdate and one physics step. Unity runs as many fixed
            // steps as elapsed time calls for, which can be none or several.
            Live().ForEach(c => Send(c, "FixedUpdate"));
            Physics2D.Step();
            Live().ForEach(c => Send(c, "Update"));
            Live().OfType<Animation>().ToList().ForEach(a => a.time += Time.deltaTime);
            foreach (Object obj in doomed.ToList())
            {
                Kill(obj);
            }
            doomed.Clear();
            inFrame = false;
            if (sceneToLoad is int index)
            {
                Load(index);
            }
            Input.EndFrame();
        }

        static void Kill(Object obj)
        {
            if (obj is GameObject gameObject && !gameObject.destroyed)
            {
                gameObject.transform.children.ToList().ForEach(child => Kill(child.gameObject));
                gameObject.components.ForEach(c => Send(c, "OnDestroy"));
                gameObject.transform.SetParent(null);
                gameObject.destroyed = true;
                objects.Remove(gameObject);
            }
            else if (obj is Component component && !component.destroyed)
            {
                Send(component, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        // Every object goes first; the scene's Awakes run once all its objects exist.
        internal static void Load(int index)
        {
            if (inFrame)
            {
                sceneToLoad = index;
                return;
            }
            sceneToLoad = null;
            objects.ToList().ForEach(Kill);
            activeScene = index;
            toAwake = new List<Component>();
            scenes[index]();
            List<Component> built = toAwake;
            toAwake = null;
            built.ForEach(c => Send(c, "Awake"));
        }
    }
}
