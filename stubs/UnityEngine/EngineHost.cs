// Stand-in for the engine's own part, which the host program plays here: it loads a scene built in code,
// runs frames of game time, sends taps and pauses. Unity's rules that the game relies on: Awake when an
// object is created or first activated (after the whole scene is built, when loading), Start before the
// first Update, a coroutine runs at once up to its first yield, WaitForSeconds resumes it once that much
// game time has passed, private messages and named coroutines are found by reflection, Instantiate clones a
// whole tree and points the clone's fields at the clone's own parts, Destroy takes an object out of the
// scene, and an exception in a message or coroutine is logged and play goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1 / 30f;
        public static readonly List<string> Errors = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        private const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal class Routine
        {
            public IEnumerator steps;
            public string name;
            public float wakeAt;
            public bool stopped;
        }

        // Clears the scene and the clock, builds a new scene and wakes it.
        public static void Load(Action build)
        {
            objects.Clear();
            Errors.Clear();
            Time.time = 0;
            loading = true;
            build();
            loading = false;
            objects.Where(o => o.transform.parent == null).ToList().ForEach(Awake);
        }

        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds / FrameTime)); frame++)
            {
                Time.time += FrameTime;
                List<MonoBehaviour> live = Live();
                foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
                live.ForEach(b => Call(b, "Update", null));
                foreach (MonoBehaviour behaviour in Live())
                {
                    foreach (Routine routine in behaviour.routines.ToList().Where(r => !r.stopped && Time.time >= r.wakeAt))
                    {
                        Step(behaviour, routine);
                    }
                }
            }
        }

        // A tap reaches an object that is active, has an enabled collider on the screen, and is not under
        // another collider in front of it (a smaller z).
        public static bool CanTap(GameObject target)
        {
            BoxCollider2D box = target.GetComponent<BoxCollider2D>();
            if (!target.activeInHierarchy || box == null || !box.enabled) return false;
            Vector3 point = Center(box);
            if (point.x < 0 || point.x > 640 || point.y > 0 || point.y < -640 / Camera.main.aspect) return false;
            return !objects.Any(o => o != target && o.activeInHierarchy && Covers(o, point));
        }

        public static bool Tap(GameObject target)
        {
            if (!CanTap(target)) return false;
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
            {
                Call(behaviour, "OnMouseUpAsButton", null);
            }
            return true;
        }

        public static void Pause(bool paused)
        {
            Live().ForEach(b => Call(b, "OnApplicationPause", paused));
        }

        private static bool Covers(GameObject other, Vector3 point)
        {
            BoxCollider2D box = other.GetComponent<BoxCollider2D>();
            if (box == null || !box.enabled) return false;
            Vector3 center = Center(box);
            return center.z < point.z && Math.Abs(point.x - center.x) <= box.size.x / 2 && Math.Abs(point.y - center.y) <= box.size.y / 2;
        }

        private static Vector3 Center(BoxCollider2D box)
        {
            return box.transform.position + new Vector3(box.offset.x, box.offset.y, 0);
        }

        private static List<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        internal static void Awake(GameObject root)
        {
            foreach (MonoBehaviour behaviour in root.Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy).ToList())
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake", null);
            }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, ALL);
                if (method != null) return method;
            }
            return null;
        }

        internal static object Invoke(MonoBehaviour target, MethodInfo method, object value)
        {
            object[] args = method.GetParameters().Select((p, i) => i == 0 && value != null ? value : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            return method.Invoke(target, args);
        }

        // Calls a message by name if the behaviour has it; an exception in it is logged.
        internal static bool Call(MonoBehaviour target, string name, object value)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null) return false;
            try
            {
                Invoke(target, method, value);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        internal static void Begin(MonoBehaviour owner, IEnumerator steps, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine " + name + " couldn't be started because " + owner.name + " is inactive");
                return;
            }
            Routine routine = new Routine { steps = steps, name = name };
            owner.routines.Add(routine);
            Step(owner, routine);
        }

        private static void Step(MonoBehaviour owner, Routine routine)
        {
            bool more = false;
            try
            {
                more = routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            if (!more || routine.stopped)
            {
                owner.routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.wakeAt = Time.time + (wait == null ? FrameTime / 2 : wait.seconds);
        }

        private static void LogException(Exception e)
        {
            Errors.Add(e.ToString());
            Debug.Log("Exception: " + e);
        }

        internal static void Remove(GameObject obj)
        {
            obj.transform.parent = null;
            foreach (MonoBehaviour behaviour in obj.Behaviours())
            {
                behaviour.StopAllCoroutines();
            }
            foreach (Transform child in obj.transform)
            {
                Remove(child.gameObject);
            }
            objects.Remove(obj);
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(ALL))
                    {
                        object value = field.GetValue(pair.Key);
                        Object part = value as Object;
                        field.SetValue(pair.Value, part != null && map.ContainsKey(part) ? map[part] : value);
                    }
                }
            }
            if (!loading) Awake(clone);
            return clone;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component part = (Component)Activator.CreateInstance(component.GetType());
                part.gameObject = copy;
                copy.components.Add(part);
                map[component] = part;
            }
            foreach (Transform child in original.transform)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }
    }
}
