// Stand-in for the Unity engine: objects, the life cycle, coroutines, frames, input and pointer events.
// No rendering, sound or window; the host runs frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        public static implicit operator bool(Object theObject) => theObject != null && !theObject.destroyed;
        /// <summary>
        /// Marks only this object, and at once; Unity destroys at the end of the frame and takes a
        /// GameObject's components and children with it.
        /// </summary>
        public static void Destroy(Object theObject) { theObject.destroyed = true; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string theName)
        {
            name = theName;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public T AddComponent<T>() where T : Component, new()
        {
            T theComponent = new T { gameObject = this };
            components.Add(theComponent);
            if (theComponent is MonoBehaviour theBehaviour){
                Engine.behaviours.Add(theBehaviour);
                if (activeInHierarchy) Engine.Enable(theBehaviour);
            }
            return theComponent;
        }
        public T GetComponent<T>()
        {
            foreach (Component theComponent in components) if (!theComponent.destroyed && theComponent is T theResult) return theResult;
            return default;
        }
        public void SetActive(bool theValue)
        {
            if (activeSelf == theValue) return;
            bool isParentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            activeSelf = theValue;
            if (isParentActive) Engine.Propagate(this, theValue);
        }
        public static GameObject Find(string theName) => Engine.objects.Find(o => o.name == theName && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        /// <summary>
        /// Adds the parent offsets only; Unity also applies rotation and scale.
        /// </summary>
        public Vector3 position => parent == null ? localPosition
            : new Vector3(parent.position.x + localPosition.x, parent.position.y + localPosition.y, parent.position.z + localPosition.z);

        /// <summary>
        /// Keeps localPosition unchanged; Unity's SetParent keeps the world position by default and
        /// changes localPosition to match.
        /// </summary>
        public void SetParent(Transform theParent)
        {
            parent?.children.Remove(this);
            parent = theParent;
            theParent?.children.Add(this);
        }
        /// <summary>
        /// Looks at direct children only; Unity's Transform.Find also takes a path such as a/b.
        /// </summary>
        public Transform Find(string theName) => children.Find(t => t.gameObject.name == theName);
        public int childCount => children.Count;
        public Transform GetChild(int theIndex) => children[theIndex];
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object theMessage) { Console.WriteLine(theMessage); }
        public void StartCoroutine(string theMethodName) { StartCoroutine((IEnumerator)Engine.Call(this, theMethodName)); }
        public void StartCoroutine(IEnumerator theRoutine)
        {
            Engine.Routine aRoutine = new Engine.Routine { owner = this, steps = theRoutine };
            Engine.routines.Add(aRoutine);
            Engine.Step(aRoutine);
        }
        public void StopAllCoroutines() { foreach (Engine.Routine r in Engine.routines) if (r.owner == this) r.dead = true; }
    }

    public class WaitForSeconds
    {
        internal readonly float end;
        public WaitForSeconds(float theSeconds) { end = Time.time + theSeconds; }
    }

    public class WaitWhile
    {
        internal readonly Func<bool> predicate;
        public WaitWhile(Func<bool> thePredicate) { predicate = thePredicate; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        internal static bool isMouseDown, isMouseHeld;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int theButton) => theButton == 0 && (isMouseDown || isMouseHeld);
        public static bool GetMouseButtonDown(int theButton) => theButton == 0 && isMouseDown;
        public static bool GetButton(string theName) => pressed.Contains(theName);
        /// <summary>
        /// Both are true only in the frame the button was pressed; Unity's GetButton stays true
        /// while the button is held.
        /// </summary>
        public static bool GetButtonDown(string theName) => pressed.Contains(theName);
    }

    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, OSXEditor }

    public static class Application
    {
        /// <summary>
        /// These are fixed values here; Unity reports the real editor state and platform.
        /// </summary>
        public static bool isEditor => false;
        public static string version { get; set; } = "";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void Quit() { Engine.hasQuit = true; }
    }

    // The host's side of the stand-in (not a Unity name): frames, scene reset, input, pointer and what was played.
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public Func<bool> ready; public int frame; public bool dead; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        static GameObject pointed;
        public static readonly List<string> sounds = new List<string>();
        public static bool hasQuit { get; internal set; }

        // One frame of 1/60 s: Starts, Updates, coroutines, then what was pressed in it is released.
        public static void Frame()
        {
            frame++;
            Time.time = frame / 60.0f;
            Time.deltaTime = 1.0f / 60.0f;
            foreach (MonoBehaviour b in behaviours.ToArray()){
                if (IsLive(b) && !b.started){
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator theRoutine) b.StartCoroutine(theRoutine);
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray()) if (IsLive(b) && b.started) Call(b, "Update");
            foreach (Routine r in routines.ToArray()) if (!r.dead && r.frame < frame && IsLive(r.owner) && r.ready()) Step(r);
            routines.RemoveAll(r => r.dead || r.owner.destroyed);
            Input.pressed.Clear();
            Input.isMouseDown = false;
        }
        public static void Run(float theSeconds) { for (int i = 0; i < Math.Round(theSeconds * 60); i++) Frame(); }
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); routines.Clear(); sounds.Clear();
            frame = 0; Time.time = 0; hasQuit = false; pointed = null;
            Input.pressed.Clear(); Input.isMouseDown = Input.isMouseHeld = false;
            Camera.main = null; Cursor.texture = null; AudioListener.volume = 1.0f;
        }
        public static void PressButton(string theName) { Input.pressed.Add(theName); }
        public static void ClickMouse(Vector3 thePosition) { Input.mousePosition = thePosition; Input.isMouseDown = true; }
        public static void HoldMouse(bool theValue) { Input.isMouseHeld = theValue; }
        // The pointer leaves the object it was on and enters this one.
        public static void PointAt(GameObject theObject)
        {
            if (pointed == theObject) return;
            if (pointed != null) Send<IPointerExitHandler>(pointed, true, h => h.OnPointerExit(new PointerEventData()));
            pointed = theObject;
            Send<IPointerEnterHandler>(theObject, true, h => h.OnPointerEnter(new PointerEventData()));
        }
        public static void Click(GameObject theObject)
        {
            PointAt(theObject);
            Send<IPointerClickHandler>(theObject, false, h => h.OnPointerClick(new PointerEventData()));
        }

        static void Send<T>(GameObject theObject, bool withChildren, Action<T> theEvent)
        {
            if (!theObject.activeInHierarchy) return;
            foreach (Component c in theObject.components.ToArray()) if (!c.destroyed && c is T theHandler) theEvent(theHandler);
            if (withChildren) foreach (Transform t in theObject.transform.children.ToArray()) Send(t.gameObject, true, theEvent);
        }
        static bool IsLive(MonoBehaviour b) => !b.destroyed && b.awoken && b.gameObject.activeInHierarchy;
        internal static object Call(MonoBehaviour b, string theName)
        {
            if (!methods.TryGetValue((b.GetType(), theName), out MethodInfo theMethod)){
                theMethod = b.GetType().GetMethod(theName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                methods[(b.GetType(), theName)] = theMethod;
            }
            return theMethod?.Invoke(b, null);
        }
        internal static void Enable(MonoBehaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken){
                b.awoken = true;
                Call(b, "Awake");
            }
            Call(b, "OnEnable");
        }
        // An object's activity in the hierarchy changed: Awake and OnEnable on activation, coroutines stop on deactivation.
        internal static void Propagate(GameObject theObject, bool isActive)
        {
            foreach (Component c in theObject.components.ToArray()){
                if (c is MonoBehaviour b){
                    // OnDisable is never called here; Unity calls it when a component is
                    // deactivated.
                    if (isActive) Enable(b); else b.StopAllCoroutines();
                }
            }
            foreach (Transform t in theObject.transform.children.ToArray()) if (t.gameObject.activeSelf) Propagate(t.gameObject, isActive);
        }
        internal static void Step(Routine r)
        {
            r.frame = frame;
            if (!r.steps.MoveNext()){
                r.dead = true;
                return;
            }
            object theCurrent = r.steps.Current;
            r.ready = theCurrent switch {
                WaitForSeconds w => () => Time.time >= w.end - 0.0001f,
                WaitWhile w => () => !w.predicate(),
                _ => () => true
            };
        }
    }
}
