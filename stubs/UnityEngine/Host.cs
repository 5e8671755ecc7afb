// Plain stand-in for the Unity engine (namespace UnityEngine): the player loop that runs the
// scripts headless, and the host driver (not Unity API) that only the example and the tests call.
// Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's part: frames, input, level builders, prefabs and a clean start.
    /// </summary>
    public static class Host
    {
        public static float FrameTime = 1f / 60;

        /// <summary>
        /// Every exception a script threw; each is printed too.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void RegisterLevel(string name, Action builder)
        {
            Engine.levels[name] = builder;
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
                Engine.Frame();
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        /// <summary>
        /// The key is down for the one frame this runs.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
            RunFrames(1);
        }

        public static void MoveMouse(Vector3 position)
        {
            Input.mousePosition = position;
        }

        public static void PressMouse()
        {
            Input.mouseDown = true;
            RunFrames(1);
        }

        public static void ReleaseMouse()
        {
            Input.mouseUp = true;
            RunFrames(1);
        }

        public static void Seed(int seed)
        {
            Random.generator = new System.Random(seed);
        }

        /// <summary>
        /// Sets the reachability the game sees; null gives the machine's again.
        /// </summary>
        public static void SetReachability(NetworkReachability? reachability)
        {
            Application.reachability = reachability;
        }

        /// <summary>
        /// Makes the object a prefab: outside the scene, never updated or found. Instantiate puts an
        /// active copy into the scene.
        /// </summary>
        public static GameObject MakeAsset(GameObject gameObject)
        {
            foreach (Transform t in Engine.Subtree(gameObject.transform))
                t.gameObject.isAsset = true;
            Engine.Refresh(gameObject);
            return gameObject;
        }

        /// <summary>
        /// The object's components, for a scene builder that fills unset fields.
        /// </summary>
        public static Component[] Components(GameObject gameObject)
        {
            return gameObject.components.ToArray();
        }

        public static void ApplicationPause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
        }

        /// <summary>
        /// Clears everything: objects, levels, time, input, PlayerPrefs and the errors.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in Engine.objects.ToArray())
                if (gameObject.transform.parent == null)
                    Engine.DestroyNow(gameObject);
            Engine.Clear();
            Physics.Reset();
            Input.keysDown.Clear();
            Input.mouseDown = Input.mouseUp = false;
            Input.mousePosition = Vector3.zero;
            Time.now = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Application.reachability = null;
            Application.loadedLevelName = null;
            PlayerPrefs.DeleteAll();
            Errors.Clear();
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool loading, inFrame, busy;
        static string pendingLevel;

        internal static void Clear()
        {
            objects.Clear();
            levels.Clear();
            coroutines.Clear();
            destroys.Clear();
            loading = inFrame = busy = false;
            pendingLevel = null;
        }

        internal static Type FindType(string name)
        {
            return typeof(Engine).Assembly.GetTypes().First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        /// <summary>
        /// The active objects of the scene, in the order they were made.
        /// </summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(o => !o.destroyed && !o.isAsset && o.activeInHierarchy);
        }

        internal static IEnumerable<T> SceneComponents<T>() where T : Component
        {
            return objects.Where(o => !o.destroyed && !o.isAsset).SelectMany(o => o.components.OfType<T>()).Where(c => !c.destroyed).ToList();
        }

        internal static List<Transform> Subtree(Transform root)
        {
            List<Transform> all = new List<Transform> { root };
            for (int i = 0; i < all.Count; i++)
                all.AddRange(all[i].children);
            return all;
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects)
                foreach (Component component in gameObject.components)
                    if (component is MonoBehaviour && ((MonoBehaviour)component).onEnabled && !component.destroyed)
                        live.Add((MonoBehaviour)component);
            return live;
        }

        /// <summary>
        /// Brings the behaviours of the object and its children up to date with their activation:
        /// Awake once, OnEnable or OnDisable on a change. While a level builder runs this waits
        /// until it is done.
        /// </summary>
        internal static void Refresh(GameObject gameObject)
        {
            if (loading)
                return;
            foreach (Transform t in Subtree(gameObject.transform))
            {
                foreach (MonoBehaviour behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    bool active = !behaviour.destroyed && !t.gameObject.isAsset && t.gameObject.activeInHierarchy;
                    if (active && !behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Message(behaviour, "Awake");
                    }
                    active = active && !behaviour.destroyed && t.gameObject.activeInHierarchy;
                    if (active && behaviour.enabled && !behaviour.onEnabled)
                    {
                        behaviour.onEnabled = true;
                        Message(behaviour, "OnEnable");
                    }
                    else if (!(active && behaviour.enabled) && behaviour.onEnabled)
                    {
                        behaviour.onEnabled = false;
                        Message(behaviour, "OnDisable");
                    }
                    if (!active)
                        behaviour.StopAllCoroutines();
                }
            }
        }

        static MethodInfo Method(Type type, string name, int arguments)
        {
            MethodInfo method;
            if (!methods.TryGetValue((type, name, arguments), out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToArray();
                    method = found.FirstOrDefault(m => m.GetParameters().Length == arguments) ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
                }
                methods[(type, name, arguments)] = method;
            }
            return method;
        }

        /// <summary>
        /// Calls the method by name, public or not; an exception is printed and kept, and the
        /// frame goes on.
        /// </summary>
        internal static object Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = Method(behaviour.GetType(), name, args.Length);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Host.Errors.Add(e.InnerException);
                Console.WriteLine("Exception in " + behaviour.GetType().Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// A message handled by a coroutine starts it.
        /// </summary>
        static void Message(MonoBehaviour behaviour, string name, params object[] args)
        {
            IEnumerator routine = Call(behaviour, name, args) as IEnumerator;
            if (routine != null)
                StartCoroutine(behaviour, routine, null);
        }

        internal static void Send(GameObject gameObject, string name, params object[] args)
        {
            if (!gameObject.activeInHierarchy || gameObject.isAsset)
                return;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (behaviour.onEnabled && !behaviour.destroyed)
                    Message(behaviour, name, args);
        }

        internal static void Broadcast(string name, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Live())
                if (behaviour.onEnabled && !behaviour.destroyed)
                    Message(behaviour, name, args);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                // Only printed, not kept in Host.Errors, where Unity logs this as an error.
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, name = name };
            owner.coroutines.Add(coroutine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.Errors.Add(e);
                Console.WriteLine("Exception in coroutine of " + coroutine.owner.GetType().Name + ": " + e);
                more = false;
            }
            if (coroutine.done)
                return;
            if (!more)
            {
                coroutine.Stop();
                return;
            }
            coroutine.waitingFor = coroutine.routine.Current;
            coroutine.yieldFrame = Time.frameCount;
            if (coroutine.waitingFor is WaitForSeconds)
                coroutine.wakeTime = Time.now + ((WaitForSeconds)coroutine.waitingFor).seconds;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done)
                    continue;
                object waitingFor = coroutine.waitingFor;
                bool ready;
                if (waitingFor is WaitForEndOfFrame)
                    ready = endOfFrame;
                else if (endOfFrame)
                    ready = false;
                else if (waitingFor is WaitForSeconds)
                    ready = coroutine.yieldFrame < Time.frameCount && Time.now >= coroutine.wakeTime - 1e-6;
                else if (waitingFor is Coroutine)
                    ready = ((Coroutine)waitingFor).done;
                else
                    ready = coroutine.yieldFrame < Time.frameCount;
                if (ready)
                    Step(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>
        /// One frame: physics and its messages, Start, Update, coroutines, animations, LateUpdate,
        /// OnGUI, end-of-frame coroutines, then destroys and a pending level load.
        /// </summary>
        internal static void Frame()
        {
            inFrame = true;
            Time.frameCount++;
            Time.now += Time.deltaTime;
            Physics.Step(Time.deltaTime);
            foreach (MonoBehaviour behaviour in Live())
            {
                if (!behaviour.hasStarted && behaviour.onEnabled && !behaviour.destroyed)
                {
                    behaviour.hasStarted = true;
                    Message(behaviour, "Start");
                }
            }
            Phase("Update");
            ResumeCoroutines(false);
            foreach (Animation animation in SceneComponents<Animation>())
                if (animation.enabled && animation.gameObject.activeInHierarchy)
                    animation.Advance(Time.deltaTime);
            Phase("LateUpdate");
            // Only Layout and Repaint are sent, whereas Unity also calls OnGUI for input events
            // such as mouse and key presses.
            foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current = new Event { type = type };
                Phase("OnGUI");
            }
            ResumeCoroutines(true);
            double now = Time.now;
            foreach (KeyValuePair<Object, double> destroy in destroys.Where(d => d.Value <= now + 1e-6).ToList())
            {
                destroys.Remove(destroy);
                DestroyNow(destroy.Key);
            }
            objects.RemoveAll(o => o.destroyed);
            Input.keysDown.Clear();
            Input.mouseDown = Input.mouseUp = false;
            inFrame = false;
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevel(level);
            }
        }

        static void Phase(string message)
        {
            foreach (MonoBehaviour behaviour in Live())
                if (behaviour.hasStarted && behaviour.onEnabled && !behaviour.destroyed)
                    Message(behaviour, message);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            // A Transform given on its own is passed over silently, whereas Unity refuses it with
            // a logged error.
            if (obj.destroyed)
                return;
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                List<Transform> subtree = Subtree(gameObject.transform);
                foreach (Transform t in subtree)
                    foreach (MonoBehaviour behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        Dispose(behaviour);
                if (gameObject.transform.parent != null)
                    gameObject.transform.parent.children.Remove(gameObject.transform);
                foreach (Transform t in subtree)
                {
                    foreach (Component component in t.gameObject.components)
                        component.destroyed = true;
                    t.gameObject.destroyed = true;
                }
            }
            else if (obj is Component && !(obj is Transform))
            {
                Component component = (Component)obj;
                if (component is MonoBehaviour)
                    Dispose((MonoBehaviour)component);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else if (!(obj is Transform))
                obj.destroyed = true;
        }

        static void Dispose(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed)
                return;
            if (behaviour.onEnabled)
            {
                behaviour.onEnabled = false;
                Message(behaviour, "OnDisable");
            }
            if (behaviour.awoken)
                Message(behaviour, "OnDestroy");
            behaviour.StopAllCoroutines();
        }

        /// <summary>
        /// Within a frame, or while another level loads, the load waits until that is done.
        /// </summary>
        internal static void LoadLevel(string name)
        {
            if (inFrame || busy)
            {
                pendingLevel = name;
                return;
            }
            busy = true;
            try
            {
                DoLoad(name);
            }
            finally
            {
                busy = false;
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevel(level);
            }
        }

        static void DoLoad(string name)
        {
            Action builder;
            if (!levels.TryGetValue(name, out builder))
            {
                // Only printed, where Unity logs an error; the current scene stays as it is.
                Debug.Log("Level '" + name + "' couldn't be loaded: no builder is registered for it");
                return;
            }
            foreach (GameObject gameObject in objects.ToArray())
                if (gameObject.transform.parent == null && !gameObject.keepOnLoad)
                    DestroyNow(gameObject);
            objects.RemoveAll(o => o.destroyed);
            destroys.RemoveAll(d => d.Key.destroyed);
            Application.loadedLevelName = name;
            loading = true;
            try
            {
                builder();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject gameObject in objects.ToArray())
                if (gameObject.transform.parent == null)
                    Refresh(gameObject);
        }
    }
}
