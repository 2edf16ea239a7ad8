// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, ScriptableObject). Not the engine: it holds the scene graph and clones
// it the way Instantiate does, so that the game's scripts can run. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name;

        /// <summary>
        /// Destruction happens at once here. Unity delays it until after the current Update loop.
        /// Unity also sends OnDisable to enabled behaviours before OnDestroy, but this stub sends
        /// only OnDestroy. Passing a Transform here destroys its whole GameObject, whereas Unity
        /// refuses to destroy a Transform and logs an error.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            var gameObject = obj as GameObject ?? (obj as Component)?.gameObject;
            if (obj is Component component && !(obj is Transform))
            {
                Engine.SendMessage(component, "OnDestroy");
                component.destroyed = true;
                gameObject.components.Remove(component);
                return;
            }
            if (gameObject == null) { obj.destroyed = true; return; }
            var tree = gameObject.SelfAndDescendants().ToList();
            tree.ForEach(g => g.components.ToList().ForEach(c => Engine.SendMessage(c, "OnDestroy")));
            foreach (var child in tree)
            {
                child.components.ForEach(c => c.destroyed = true);
                child.destroyed = true;
                Engine.Scene.Remove(child);
            }
            gameObject.transform.SetParent(null, false);
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var clone = Cloner.Clone(source, parent);
            return original is GameObject ? clone as T : clone.GetComponent(original.GetType()) as T;
        }

        public static Object FindObjectOfType(Type type) =>
            Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && c);

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType(typeof(T)) as T;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object", params Type[] componentTypes)
        {
            this.name = name;
            transform = Attach(componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.Scene.Add(this);
            foreach (var type in componentTypes.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = SelfAndDescendants().Select(g => (g, g.activeInHierarchy)).ToList();
            active = value;
            foreach (var (g, was) in before)
            {
                if (g.destroyed || was == g.activeInHierarchy) continue;
                foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (value) Engine.Activate(c); else Engine.Deactivate(c);
                }
            }
        }

        internal IEnumerable<GameObject> SelfAndDescendants() =>
            new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.SelfAndDescendants()));

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component AddComponent(Type type)
        {
            var component = Attach((Component)Activator.CreateInstance(type, true));
            if (component is MonoBehaviour behaviour && activeInHierarchy) Engine.Activate(behaviour);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault(c => (c as Object));
        public Component GetComponent(string type) =>
            components.FirstOrDefault(c => c && (c.GetType().Name == type || c.GetType().FullName == type));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree(this, includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        private static IEnumerable<GameObject> Tree(GameObject root, bool includeInactive) =>
            new[] { root }.Concat(root.transform.children.Select(t => t.gameObject)
                .Where(g => includeInactive || g.activeSelf).SelectMany(g => Tree(g, includeInactive)));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour behaviour && gameObject.activeInHierarchy)
                {
                    Engine.SendMessage(behaviour, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool stopped;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.Where(c => c.routine == routine).ToList().ForEach(c => c.stopped = true);
        public void StopCoroutine(Coroutine coroutine) { if (coroutine != null) coroutine.stopped = true; }
        public void StopAllCoroutines() => Engine.coroutines.Where(c => c.owner == this).ToList().ForEach(c => c.stopped = true);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only runs the type's constructor, so no Awake or OnEnable is called. Unity's
        /// CreateInstance calls both on the new instance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
