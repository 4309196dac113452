// Stand-in for the Unity engine's object model and player loop: objects and components, the
// behaviour lifecycle (Awake, OnEnable, Start, OnDisable, OnDestroy), Instantiate, deferred Destroy,
// scene loading, coroutines, Invoke and the frame entry that the host calls. Written from the
// game's own calls; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Empty here, where Unity's gives the object's name and type.
            return string.Empty;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // A component passed here is never destroyed, since the cast gives null and Kill skips
            // null; Unity destroys the component itself.
            Engine.destroys.Add((obj as GameObject, Time.time + t));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // rotation is ignored here.
            return Engine.Clone(original, position, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Engine.Clone(original, position, parent);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public readonly Transform transform;
        /// <summary>A prefab asset: it never wakes, only its clones do.</summary>
        public bool isPrefab;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives only UI objects one and
            // others a plain Transform.
            transform = Bind(new RectTransform());
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy); }
        }

        T Bind<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return Bind(new T());
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which returns only
        /// components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelf == value)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Engine.Wake(this);
            else if (was && !activeInHierarchy)
                Engine.Sleep(this);
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.CopyFrom(transform);
            foreach (Component component in components.Where(c => !(c is Transform)))
                map[component] = copy.Bind(component.Copy());
            foreach (Transform child in transform.children)
                child.gameObject.Copy(map).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal virtual Component Copy()
        {
            // Copies every field, private unserialized ones too, and leaves reference-type fields
            // such as lists shared with the original; Unity copies only serialized data.
            return (Component)MemberwiseClone();
        }

        internal virtual void Tick(float deltaTime)
        {
        }

        // Points the copy's references into the cloned tree and gives it its own events.
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(this);
                    // A List of Objects or a nested serializable class is left pointing at the
                    // original tree, where Unity remaps those references too.
                    if (value is Object obj && map.ContainsKey(obj))
                        field.SetValue(this, map[obj]);
                    else if (value is UnityEventBase unityEvent)
                        field.SetValue(this, unityEvent.Copy());
                    else if (value is Object[] array)
                    {
                        Object[] copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if ((object)copy[i] != null && map.ContainsKey(copy[i]))
                                copy[i] = map[copy[i]];
                        field.SetValue(this, copy);
                    }
                }
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled calls neither OnEnable nor OnDisable here, as Unity does; only
        /// activating or deactivating the object does.
        /// </summary>
        public virtual bool enabled { get; set; } = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A plain value with no hierarchy: moving a parent does not move its children, unlike
        /// Unity's world-space position.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// worldPositionStays is ignored and nothing is recomputed.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (newParent != null)
                newParent.children.Add(this);
        }

        internal virtual void CopyFrom(Transform other)
        {
            position = other.position;
            localScale = other.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            anchoredPosition = ((RectTransform)other).anchoredPosition;
            sizeDelta = ((RectTransform)other).sizeDelta;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool active;
        internal bool started;

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.active = copy.started = false;
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in Engine.coroutines.Where(c => c.owner == this && c.method == methodName))
                coroutine.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        float resumeAt;

        internal bool Ready()
        {
            if (wait is WaitForSeconds)
                return Time.time >= resumeAt;
            if (wait is WaitUntil until)
                return until.predicate();
            if (wait is Coroutine inner)
                return inner.done;
            // Any other yielded value resumes on the next frame, including a bare IEnumerator,
            // which Unity would run to its end as a nested coroutine first.
            return true;
        }

        internal void Step()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                done = true;
                Console.WriteLine("Exception: " + e);
            }
            wait = done ? null : routine.Current;
            if (wait is WaitForSeconds seconds)
                resumeAt = Time.time + seconds.seconds;
        }
    }

    /// <summary>
    /// The engine's loop. The host sets sceneBuilder, then calls RunFrame once a frame.
    /// </summary>
    public static class Engine
    {
        public const float frameTime = 0.02f;

        /// <summary>Every live object, prefabs included.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Builds the named scene's objects; their Awake runs after it returns.</summary>
        public static Action<string> sceneBuilder;
        /// <summary>A pointer click for this frame's OnGUI, in screen coordinates.</summary>
        public static Vector2? guiClick;

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(GameObject target, float at)> destroys = new List<(GameObject, float)>();
        internal static string pendingScene;
        static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Roots()
        {
            return objects.Where(o => o.transform.parent == null && !o.isPrefab).ToArray();
        }

        public static void RunFrame()
        {
            // Every frame lasts exactly frameTime of game time, whatever real time passes.
            Time.time += frameTime;
            RunStarts();
            // Only Start, Update and OnGUI are sent; FixedUpdate and LateUpdate are never called
            // here.
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.started))
                Call(behaviour, "Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (!coroutine.done && coroutine.Ready())
                    coroutine.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var invoke in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.owner != null)
                    Call(invoke.owner, invoke.method);
            }
            LeanTween.Update(frameTime);
            foreach (Behaviour behaviour in Live<Behaviour>())
                behaviour.Tick(frameTime);
            // OnGUI runs once a frame, where Unity calls it once per GUI event, usually several
            // times a frame.
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.started))
                Call(behaviour, "OnGUI");
            guiClick = null;

            foreach (var destroy in destroys.Where(d => d.at <= Time.time).ToArray())
            {
                destroys.Remove(destroy);
                Kill(destroy.target);
            }
            if (pendingScene != null)
                LoadScene();
        }

        static void LoadScene()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray())
                Kill(go);
            building = true;
            sceneBuilder(scene);
            building = false;
            foreach (GameObject go in Roots())
                Wake(go);
            RunStarts();
        }

        static IEnumerable<T> Live<T>() where T : Behaviour
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<T>()).Where(b => b.isActiveAndEnabled).ToArray();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.active && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        internal static object Call(object target, string name)
        {
            Type type = target.GetType();
            MethodInfo method;
            if (!methods.TryGetValue((type, name), out method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            try
            {
                return method == null ? null : method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception: " + e.InnerException);
                return null;
            }
        }

        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy)
                return;
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Call(behaviour, "Awake");
                    }
                    if (behaviour.enabled && !behaviour.active && go.activeInHierarchy)
                    {
                        behaviour.active = true;
                        Call(behaviour, "OnEnable");
                    }
                }
                else if (component is AudioSource audio && audio.playOnAwake)
                    audio.Play();
            }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        internal static void Sleep(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.active))
            {
                behaviour.active = false;
                Call(behaviour, "OnDisable");
                foreach (Coroutine coroutine in coroutines.Where(c => c.owner == behaviour))
                    coroutine.done = true;
            }
            foreach (Transform child in go.transform.children.ToArray())
                Sleep(child.gameObject);
        }

        static void Kill(GameObject go)
        {
            if (go == null)
                return;
            Sleep(go);
            foreach (Transform child in go.transform.children.ToArray())
                Kill(child.gameObject);
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                Call(behaviour, "OnDestroy");
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            if (go.transform.parent != null)
                go.transform.SetParent(null);
            objects.Remove(go);
        }

        internal static T Clone<T>(T original, Vector3? position, Transform parent) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            // Only a GameObject can be cloned; for a component the cast gives null and this
            // throws, while Unity clones its object and returns the copied component.
            GameObject copy = (original as GameObject).Copy(map);
            foreach (Component component in map.Values.OfType<Component>())
                component.Remap(map);
            copy.name = original.name + "(Clone)";
            if (position.HasValue)
                copy.transform.position = position.Value;
            copy.transform.SetParent(parent);
            Wake(copy);
            return copy as T;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, method = method };
            coroutine.Step();
            if (!coroutine.done)
                coroutines.Add(coroutine);
            return coroutine;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}
