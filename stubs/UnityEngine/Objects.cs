// A plain stand-in for the Unity engine's object tree: game objects, their components and
// transforms, and the scripts' frame messages. Only what the scripts in src/ call, plus what the
// host needs to build a scene (new GameObject, AddComponent).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public static implicit operator bool(Object o)
        {
            // Unity's bool conversion is also false for a destroyed object. This stub only checks
            // for null, so a destroyed object still tests true.
            return o != null;
        }

        /// <summary>
        /// Clones a game object with its whole subtree and components, or the game object a
        /// component sits on, returning the clone's counterpart of original.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = source.Clone(null);
            clone.name = source.name + "(Clone)";
            if (original is GameObject)
                return (T)(Object)clone;
            return (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool m_active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Here a new object gets a RectTransform, where Unity gives a plain Transform.
            AddComponent<RectTransform>();
            Loop.roots.Add(this);
        }

        GameObject()
        {
        }

        public RectTransform transform
        {
            get { return (RectTransform)components[0]; }
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get { return m_active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes. Unity also sends OnEnable or OnDisable to scripts when the
            // object's active state in the hierarchy changes.
            m_active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.m_gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject { name = name, m_active = m_active };
            foreach (Component component in components)
            {
                Component copy = component.Copy();
                copy.m_gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.m_parent = parent;
            foreach (Transform child in transform.children)
                clone.transform.children.Add(child.gameObject.Clone(clone.transform).transform);
            if (parent == null)
                Loop.roots.Add(clone);
            return clone;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public RectTransform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        /// <summary>The component on this object, else the first found in its children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in transform.children)
            {
                T found = child.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        internal virtual Component Copy()
        {
            // The memberwise copy keeps every reference as it was, so a cloned script still points
            // at the original's objects. Unity's Instantiate remaps references inside the cloned
            // hierarchy to the clone's.
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>A script: gets Start once before its first Update, then Update every frame.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Loop.Resume(this, routine);
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }

        internal void Send(string message)
        {
            MethodInfo method = null;
            for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            method?.Invoke(this, null);
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// A fixed field on the x axis. Unity derives right from the rotation.
        /// </summary>
        public Vector3 right = new Vector3(1, 0, 0);

        public Transform parent
        {
            get { return m_parent; }
        }

        /// <summary>The parent's position plus this object's own local position.</summary>
        public Vector3 position
        {
            get
            {
                // Only local positions add up here. Unity's position also applies the parents'
                // rotation and scale.
                Vector3 origin = m_parent == null ? Vector3.zero : m_parent.position;
                return new Vector3(origin.x + localPosition.x, origin.y + localPosition.y, origin.z + localPosition.z);
            }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (m_parent == null)
                Loop.roots.Remove(gameObject);
            else
                m_parent.children.Remove(this);
            m_parent = parent;
            if (parent == null)
                Loop.roots.Add(gameObject);
            else
                parent.children.Add(this);
            if (worldPositionStays)
            {
                Vector3 origin = parent == null ? Vector3.zero : parent.position;
                localPosition = new Vector3(world.x - origin.x, world.y - origin.y, world.z - origin.z);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            return children.FirstOrDefault(child => child.name == name);
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.children = new List<Transform>();
            return copy;
        }
    }

    /// <summary>The transform of every object here.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            // Always at the origin, with sizeDelta as its size. Unity's rect depends on anchors
            // and pivot, with x and y at minus pivot times size.
            get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); }
        }
    }

    /// <summary>The engine's part the host drives: scenes, frames and coroutines.</summary>
    public static class Loop
    {
        internal static List<GameObject> roots = new List<GameObject>();
        static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();

        /// <summary>Scene builders by build index.</summary>
        public static readonly List<Action> Scenes = new List<Action>();

        /// <summary>Every object of the current scene, in scene order.</summary>
        public static IEnumerable<GameObject> All()
        {
            return roots.ToList().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.ToList().SelectMany(child => Tree(child.gameObject)));
        }

        /// <summary>The current scene's objects go, and the scene registered at index is built.</summary>
        public static void Load(int index)
        {
            foreach (GameObject gameObject in All())
                gameObject.destroyed = true;
            roots = new List<GameObject>();
            Scenes[index]();
        }

        /// <summary>Takes an object the host made out of the scene, as a prefab stands outside it.</summary>
        public static void MakePrefab(GameObject gameObject)
        {
            roots.Remove(gameObject);
        }

        /// <summary>
        /// One frame: Start for every script not yet started, then Update, then the coroutines
        /// whose wait is over. An exception in a script is logged, and the frame goes on.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> scripts = All().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();
            List<KeyValuePair<MonoBehaviour, IEnumerator>> waiting = coroutines;
            coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Run(() => script.Send("Start"));
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.gameObject.activeInHierarchy)
                    Run(() => script.Send("Update"));
            }
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> coroutine in waiting)
            {
                AsyncOperation operation = coroutine.Value.Current as AsyncOperation;
                if (!coroutine.Key.gameObject.activeInHierarchy)
                    continue;
                // Any other yielded value resumes the routine next frame. Unity holds a routine
                // that yields WaitForSeconds until that time has passed.
                if (operation != null && !operation.isDone)
                    coroutines.Add(coroutine);
                else
                    Resume(coroutine.Key, coroutine.Value);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            Run(() => more = routine.MoveNext());
            if (more)
                coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine("Exception: " + inner);
            }
        }
    }
}
