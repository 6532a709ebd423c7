// Stand-in for UnityEngine.GameObject: components, activation, tags and layers, and the finders; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeSelfFlag = true;
        internal bool isPrefab;
        internal bool dontDestroyOnLoad;
        int layerIndex;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isPrefab = Engine.BuildingPrefab;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transformComponent = rect ? new RectTransform() : new Transform();
            transformComponent.gameObjectRef = this;
            this.components.Add(transformComponent);
            Engine.RegisterRoot(this);
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        /// <summary>Used by the cloner: no transform, not registered yet.</summary>
        internal GameObject(bool bare) { }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any int is stored here; Unity logs an error for a layer outside the range 0 to 31.
        /// </summary>
        public int layer { get { return layerIndex; } set { layerIndex = value; } }

        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isPrefab) return false;
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.gameObjectRef.activeSelfFlag) return false;
                }
                return true;
            }
        }

        public bool isStatic { get; set; }

        /// <summary>
        /// Always the active scene in this stub; in Unity it is the scene the object belongs to,
        /// which can differ when several scenes are loaded.
        /// </summary>
        public Scene scene { get { return SceneManager.GetActiveScene(); } }

        public bool CompareTag(string tag) { return tagName == tag; }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            var before = Engine.CollectActivity(this, true);
            activeSelfFlag = value;
            Engine.ApplyActivityChange(before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                return Engine.MakeRectTransform(this);
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null) AddComponent(t);
                }
            }
            // A second instance is added even for a type marked DisallowMultipleComponent, which
            // Unity refuses.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectRef = this;
            components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c.GetType().Name == type) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in Engine.Walk(this))
            {
                if (!includeInactive && !go.activeInHierarchy && !isPrefab) continue;
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            foreach (GameObject go in Engine.Walk(this))
            {
                if (!includeInactive && !go.activeInHierarchy && !isPrefab) continue;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Engine.Walk(this))
            {
                if (!includeInactive && !go.activeInHierarchy && !isPrefab) continue;
                list.AddRange(go.GetComponents<T>());
            }
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            result.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                T c = t.gameObjectRef.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            // includeInactive is ignored and inactive parents are searched too; Unity leaves out
            // components on inactive objects when it is false.
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                list.AddRange(t.gameObjectRef.GetComponents<T>());
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    received |= Engine.SendMessageTo(mb, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (GameObject go in Engine.Walk(this))
            {
                // options is ignored and each object gets DontRequireReceiver, so no error is
                // logged when nothing receives; Unity logs one under RequireReceiver.
                if (go.activeInHierarchy) go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.SceneRoots())
            {
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    int slash = path.IndexOf('/');
                    if (root.name == path.Substring(0, slash) && root.activeInHierarchy)
                    {
                        Transform t = root.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                    continue;
                }
                foreach (GameObject go in Engine.Walk(root))
                {
                    if (go.name == name && go.activeInHierarchy) return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag just gives an empty array here, while Unity throws.
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in Engine.SceneRoots())
            {
                foreach (GameObject go in Engine.Walk(root))
                {
                    if (go.tagName == tag && go.activeInHierarchy) list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
