// Stand-in for the Unity engine: the frame step that the engine's player loop does, with time,
// input, coroutines, deferred Destroy and trigger contacts. The start and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1 / 60f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<GameObject, float> destroyAt = new Dictionary<GameObject, float>();
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wakeAt;
            public int frame;
        }

        // An empty scene at time 0 with no key held.
        public static void Reset() {
            objects.Clear();
            destroyAt.Clear();
            ignored.Clear();
            touching.Clear();
            routines.Clear();
            frame = 0;
            Time.time = 0;
            Input.Reset();
        }

        public static void Step() {
            frame++;
            // deltaTime is always 1/60 s here, whereas Unity's varies with the frame rate.
            Time.deltaTime = FrameTime;
            Time.time = frame * FrameTime;

            var behaviours = Live<MonoBehaviour>();
            // Awake waits for the first Step after an object is made. It is skipped for a disabled
            // script, which is still marked awoken; Unity calls Awake at creation, even on a
            // disabled script.
            foreach (var b in behaviours.Where(b => !b.awoken)) {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (var b in behaviours.Where(b => !b.started)) {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started)) {
                // FixedUpdate runs exactly once per Step, whereas Unity runs it zero or more times
                // per frame on its own fixed timestep.
                Send(b, "FixedUpdate");
            }
            Physics();
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started)) {
                Send(b, "Update");
            }

            // A coroutine stops with its object turned off or destroyed.
            foreach (var r in routines.ToArray()) {
                routines.Remove(r);
                if (r.owner && r.owner.gameObject.activeInHierarchy) {
                    if (r.frame < frame && Time.time >= r.wakeAt) Resume(r);
                    else routines.Add(r);
                }
            }

            foreach (var (obj, at) in destroyAt.ToArray()) {
                if (Time.time >= at) {
                    destroyAt.Remove(obj);
                    Remove(obj);
                }
            }
            Input.EndFrame();
        }

        internal static void Resume(Routine r) {
            if (!r.steps.MoveNext()) return;
            r.frame = frame;
            r.wakeAt = r.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
            routines.Add(r);
        }

        static void Remove(GameObject obj) {
            if (obj.destroyed) return;
            foreach (var child in obj.transform.children.ToArray()) Remove(child.gameObject);
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            obj.transform.parent = null;
            objects.Remove(obj);
        }

        internal static List<T> Live<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        // The scripts' messages are private and found by name. A script's exception is printed
        // and the frame goes on, as in the engine.
        static void Send(MonoBehaviour b, string message, params object[] args) {
            if (!b.enabled) return;
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e) {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        // Bodies move by their velocity; colliders that start to overlap send OnTriggerEnter2D to
        // the scripts of both objects.
        static void Physics() {
            foreach (var body in Live<Rigidbody2D>()) {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            var colliders = Live<Collider2D>();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (!a.enabled || !b.enabled || bodies[i] == bodies[j] || ignored.Contains((a, b)) || ignored.Contains((b, a)) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Every new overlap is sent with no isTrigger check, and Send skips disabled
                    // scripts; Unity delivers trigger messages to disabled scripts too.
                    foreach (var script in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(script, "OnTriggerEnter2D", b);
                    foreach (var script in b.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(script, "OnTriggerEnter2D", a);
                }
            }
            touching = now;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { A, D, S, Q, Space, Mouse0, Mouse1 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        // The host's side: a key goes down or up before the next frame.
        public static void Press(KeyCode key) {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key) {
            if (held.Remove(key)) up.Add(key);
        }

        internal static void EndFrame() {
            down.Clear();
            up.Clear();
        }

        internal static void Reset() {
            held.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }
}
