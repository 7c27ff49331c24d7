// Stand-in for the Unity player loop: the object registry, lifecycle messages, frames, coroutines, Invoke, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class StandIn
    {
        private enum Wait
        {
            Frame,
            Seconds,
            EndOfFrame,
            Routine
        }

        private sealed class Routine
        {
            public MonoBehaviour _owner;
            public readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
            public Coroutine _handle;
            public Wait _wait;
            public float _until;
            public int _frame;
            public Coroutine _waitFor;
        }

        private sealed class Scheduled
        {
            public float _at;
            public Component _owner;
            public Action _action;
        }

        private sealed class Messages
        {
            public MethodInfo _awake, _onEnable, _onDisable, _start, _update, _lateUpdate, _onGUI, _onPreCull, _onDestroy;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Component> _components = new List<Component>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly List<Scheduled> _schedules = new List<Scheduled>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Dictionary<int, KeyValuePair<string, Action>> _scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly Dictionary<Type, Messages> _messageCache = new Dictionary<Type, Messages>();
        private static readonly Dictionary<string, MethodInfo> _methodCache = new Dictionary<string, MethodInfo>();
        private static readonly object Skip = new object();
        private static bool _building;
        private static int _requestedScene = -1;
        internal static int _sceneIndex = -1;
        internal static string _sceneName = "";

        // ------------------------------------------------------------------ registry

        internal static void Register(GameObject aObject)
        {
            _objects.Add(aObject);
        }

        internal static IEnumerable<GameObject> Objects()
        {
            return _objects.ToArray();
        }

        internal static IEnumerable<Object> FindAll(Type aType)
        {
            if (aType == typeof(GameObject))
            {
                foreach (GameObject go in _objects.ToArray())
                {
                    if (go.activeInHierarchy)
                    {
                        yield return go;
                    }
                }
                yield break;
            }
            foreach (Component component in _components.ToArray())
            {
                if (!component._destroyed && aType.IsInstanceOfType(component) && component.gameObject.activeInHierarchy)
                {
                    yield return component;
                }
            }
        }

        internal static void Added(Component aComponent)
        {
            _components.Add(aComponent);
            if (!_building && aComponent.gameObject.activeInHierarchy)
            {
                WakeComponent(aComponent);
            }
        }

        // ------------------------------------------------------------------ messages

        internal static MethodInfo FindMessage(Type aType, string aName)
        {
            string key = aType.FullName + ":" + aName;
            MethodInfo found;
            if (_methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type type = aType; found == null && type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == aName && method.GetParameters().Length <= 1 && !method.IsGenericMethodDefinition
                        && (found == null || method.GetParameters().Length < found.GetParameters().Length))
                    {
                        found = method;
                    }
                }
            }
            _methodCache[key] = found;
            return found;
        }

        private static Messages MessagesOf(Type aType)
        {
            Messages messages;
            if (!_messageCache.TryGetValue(aType, out messages))
            {
                messages = new Messages
                {
                    _awake = FindMessage(aType, "Awake"),
                    _onEnable = FindMessage(aType, "OnEnable"),
                    _onDisable = FindMessage(aType, "OnDisable"),
                    _start = FindMessage(aType, "Start"),
                    _update = FindMessage(aType, "Update"),
                    _lateUpdate = FindMessage(aType, "LateUpdate"),
                    _onGUI = FindMessage(aType, "OnGUI"),
                    _onPreCull = FindMessage(aType, "OnPreCull"),
                    _onDestroy = FindMessage(aType, "OnDestroy"),
                };
                _messageCache[aType] = messages;
            }
            return messages;
        }

        internal static object Call(Component aTarget, MethodInfo aMethod, object[] aArgs)
        {
            if (aMethod == null)
            {
                return null;
            }
            if (aMethod.GetParameters().Length == 1 && (aArgs == null || aArgs.Length != 1))
            {
                aArgs = new object[] { Type.Missing };
            }
            else if (aMethod.GetParameters().Length == 0)
            {
                aArgs = null;
            }
            try
            {
                object result = aMethod.Invoke(aTarget, aArgs);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && aTarget is MonoBehaviour)
                {
                    StartRoutine((MonoBehaviour)aTarget, routine);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                // Only the exception's type, message and first stack line are printed, while Unity
                // logs the full stack trace.
                LogException(e.InnerException);
                return null;
            }
        }

        private static void LogException(Exception aException)
        {
            string[] lines = (aException.StackTrace ?? "").Split('\n');
            Console.WriteLine(aException.GetType().Name + ": " + aException.Message + (lines.Length > 0 ? " " + lines[0].Trim() : ""));
        }

        private static void Send(Component aComponent, MethodInfo aMethod)
        {
            if (aMethod != null)
            {
                Call(aComponent, aMethod, null);
            }
        }

        // ------------------------------------------------------------------ activity

        private static void WakeComponent(Component aComponent)
        {
            if (aComponent._destroyed || !aComponent.gameObject.activeInHierarchy)
            {
                return;
            }
            Messages messages = MessagesOf(aComponent.GetType());
            if (!aComponent._awoken)
            {
                aComponent._awoken = true;
                Send(aComponent, messages._awake);
            }
            if (aComponent.IsEnabled && !aComponent._enabledCalled && !aComponent._destroyed && aComponent.gameObject.activeInHierarchy)
            {
                aComponent._enabledCalled = true;
                Send(aComponent, messages._onEnable);
            }
        }

        internal static void Wake(GameObject aObject)
        {
            if (_building || !aObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in aObject._components.ToArray())
            {
                if (!(component is Transform))
                {
                    WakeComponent(component);
                }
            }
            foreach (Transform child in aObject.transform._children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static void Sleep(GameObject aObject)
        {
            if (aObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in aObject._components.ToArray())
            {
                if (component._enabledCalled)
                {
                    component._enabledCalled = false;
                    Send(component, MessagesOf(component.GetType())._onDisable);
                }
                if (component is MonoBehaviour)
                {
                    StopRoutines((MonoBehaviour)component);
                }
            }
            foreach (Transform child in aObject.transform._children.ToArray())
            {
                Sleep(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour aBehaviour)
        {
            if (!aBehaviour._awoken || !aBehaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (aBehaviour._enabled && !aBehaviour._enabledCalled)
            {
                aBehaviour._enabledCalled = true;
                Send(aBehaviour, MessagesOf(aBehaviour.GetType())._onEnable);
            }
            else if (!aBehaviour._enabled && aBehaviour._enabledCalled)
            {
                aBehaviour._enabledCalled = false;
                Send(aBehaviour, MessagesOf(aBehaviour.GetType())._onDisable);
            }
        }

        private static bool Live(Component aComponent)
        {
            return !aComponent._destroyed && aComponent.IsEnabled && aComponent.gameObject.activeInHierarchy;
        }

        // ------------------------------------------------------------------ destroy

        internal static void QueueDestroy(Object aObject)
        {
            if (!_destroyQueue.Contains(aObject))
            {
                _destroyQueue.Add(aObject);
            }
        }

        internal static void DestroyNow(Object aObject)
        {
            if (!aObject)
            {
                return;
            }
            GameObject go = aObject as GameObject;
            // A Transform takes its whole game object with it, while Unity refuses to destroy a
            // Transform and logs an error.
            if (go == null && aObject is Transform)
            {
                go = ((Transform)aObject).gameObject;
            }
            if (go != null)
            {
                foreach (Transform child in go.transform._children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in go._components.ToArray())
                {
                    DestroyComponent(component);
                }
                go.transform.SetParentRaw(null);
                go._destroyed = true;
                _objects.Remove(go);
                return;
            }
            Component single = aObject as Component;
            if (single != null)
            {
                DestroyComponent(single);
                single.gameObject._components.Remove(single);
                return;
            }
            aObject._destroyed = true;
        }

        private static void DestroyComponent(Component aComponent)
        {
            if (aComponent._destroyed)
            {
                return;
            }
            Messages messages = MessagesOf(aComponent.GetType());
            if (aComponent._enabledCalled)
            {
                aComponent._enabledCalled = false;
                Send(aComponent, messages._onDisable);
            }
            if (aComponent._awoken)
            {
                Send(aComponent, messages._onDestroy);
            }
            aComponent._destroyed = true;
            if (aComponent is MonoBehaviour)
            {
                StopRoutines((MonoBehaviour)aComponent);
            }
            CancelSchedules(aComponent);
            _components.Remove(aComponent);
        }

        // ------------------------------------------------------------------ coroutines

        internal static Coroutine StartRoutine(MonoBehaviour aOwner, IEnumerator aRoutine)
        {
            if (aRoutine == null)
            {
                return null;
            }
            if (!aOwner || !aOwner.gameObject.activeInHierarchy)
            {
                Console.WriteLine("Coroutine couldn't be started because the game object '" + (aOwner ? aOwner.name : "?") + "' is inactive!");
                return null;
            }
            Routine routine = new Routine { _owner = aOwner, _handle = new Coroutine() };
            routine._stack.Push(aRoutine);
            _routines.Add(routine);
            Advance(routine);
            return routine._handle;
        }

        private static void Advance(Routine aRoutine)
        {
            while (true)
            {
                if (aRoutine._handle._done)
                {
                    return;
                }
                if (aRoutine._stack.Count == 0)
                {
                    Finish(aRoutine);
                    return;
                }
                IEnumerator top = aRoutine._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(aRoutine);
                    return;
                }
                if (!moved)
                {
                    aRoutine._stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    aRoutine._stack.Push((IEnumerator)current);
                    continue;
                }
                Coroutine waitFor = current as Coroutine;
                if (waitFor != null && waitFor._done)
                {
                    continue;
                }
                aRoutine._frame = Time.frameCount;
                aRoutine._waitFor = waitFor;
                aRoutine._wait = waitFor != null ? Wait.Routine : current is WaitForEndOfFrame ? Wait.EndOfFrame : current is WaitForSeconds ? Wait.Seconds : Wait.Frame;
                if (current is WaitForSeconds)
                {
                    aRoutine._until = Time.time + ((WaitForSeconds)current)._seconds;
                }
                return;
            }
        }

        private static void Finish(Routine aRoutine)
        {
            aRoutine._handle._done = true;
            _routines.Remove(aRoutine);
        }

        private static void RunRoutines(bool aEndOfFrame)
        {
            foreach (Routine routine in _routines.ToArray())
            {
                if (routine._handle._done || !routine._owner || !routine._owner.gameObject.activeInHierarchy)
                {
                    continue;
                }
                bool due;
                if (aEndOfFrame)
                {
                    due = routine._wait == Wait.EndOfFrame;
                }
                else if (routine._wait == Wait.Frame)
                {
                    due = routine._frame < Time.frameCount;
                }
                else if (routine._wait == Wait.Seconds)
                {
                    due = routine._frame < Time.frameCount && Time.time >= routine._until;
                }
                else
                {
                    due = routine._wait == Wait.Routine && routine._waitFor._done;
                }
                if (due)
                {
                    Advance(routine);
                }
            }
        }

        internal static void StopRoutine(Coroutine aHandle)
        {
            foreach (Routine routine in _routines.ToArray())
            {
                if (routine._handle == aHandle)
                {
                    Finish(routine);
                }
            }
        }

        internal static void StopRoutines(MonoBehaviour aOwner)
        {
            foreach (Routine routine in _routines.ToArray())
            {
                if (ReferenceEquals(routine._owner, aOwner))
                {
                    Finish(routine);
                }
            }
        }

        // ------------------------------------------------------------------ Invoke and scheduled work

        public static void Schedule(float aDelay, Action aAction)
        {
            Schedule(aDelay, null, aAction);
        }

        internal static void Schedule(float aDelay, Component aOwner, Action aAction)
        {
            _schedules.Add(new Scheduled { _at = Time.time + aDelay, _owner = aOwner, _action = aAction });
        }

        internal static void CancelSchedules(Component aOwner)
        {
            _schedules.RemoveAll(s => ReferenceEquals(s._owner, aOwner));
        }

        private static void RunSchedules()
        {
            List<Scheduled> due = _schedules.FindAll(s => s._at <= Time.time);
            due.Sort((a, b) => a._at.CompareTo(b._at));
            foreach (Scheduled scheduled in due)
            {
                _schedules.Remove(scheduled);
                if (ReferenceEquals(scheduled._owner, null) || scheduled._owner)
                {
                    try
                    {
                        scheduled._action();
                    }
                    catch (Exception e)
                    {
                        LogException(e is TargetInvocationException ? e.InnerException : e);
                    }
                }
            }
        }

        // ------------------------------------------------------------------ the frame

        public static void Step(float aDelta)
        {
            Time.Advance(aDelta);
            Input.BeginFrame();
            RunStarts();
            // No FixedUpdate is ever sent, though Unity calls it on each physics step.
            SendAll(m => m._update, false);
            RunRoutines(false);
            RunSchedules();
            SendAll(m => m._lateUpdate, false);
            SendAll(m => m._onPreCull, true);
            // OnGUI runs once a frame here, while Unity calls it several times a frame, once for
            // each GUI event.
            SendAll(m => m._onGUI, false);
            RunRoutines(true);
            foreach (Object doomed in _destroyQueue.ToArray())
            {
                DestroyNow(doomed);
            }
            _destroyQueue.Clear();
            if (_requestedScene >= 0)
            {
                int scene = _requestedScene;
                _requestedScene = -1;
                LoadScene(scene);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                // An object destroyed in Awake (a duplicate singleton in a loaded scene) never starts.
                List<Component> pending = _components.FindAll(c => c._awoken && !c._started && Live(c) && !_destroyQueue.Contains(c.gameObject));
                if (pending.Count == 0)
                {
                    return;
                }
                foreach (Component component in pending)
                {
                    if (!component._started && Live(component))
                    {
                        component._started = true;
                        Send(component, MessagesOf(component.GetType())._start);
                    }
                }
            }
        }

        private static void SendAll(Func<Messages, MethodInfo> aMessage, bool aCamerasOnly)
        {
            foreach (Component component in _components.ToArray())
            {
                MethodInfo method = aMessage(MessagesOf(component.GetType()));
                if (method != null && component._started && Live(component)
                    && (!aCamerasOnly || component.gameObject.GetComponent<Camera>() != null))
                {
                    Call(component, method, null);
                }
            }
        }

        /// <summary>Sends a message with one argument (OnApplicationPause, for instance) to every live component that has it.</summary>
        public static void Broadcast(string aMessage, object aValue)
        {
            foreach (Component component in _components.ToArray())
            {
                MethodInfo method = FindMessage(component.GetType(), aMessage);
                if (method != null && !component._destroyed && component.gameObject.activeInHierarchy)
                {
                    Call(component, method, new object[] { aValue });
                }
            }
        }

        // ------------------------------------------------------------------ scenes

        public static void RegisterScene(int aBuildIndex, string aName, Action aBuild)
        {
            _scenes[aBuildIndex] = new KeyValuePair<string, Action>(aName, aBuild);
        }

        internal static void RequestLoad(int aBuildIndex)
        {
            _requestedScene = aBuildIndex;
        }

        internal static int IndexOf(string aName)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> scene in _scenes)
            {
                if (scene.Value.Key == aName)
                {
                    return scene.Key;
                }
            }
            return -1;
        }

        /// <summary>Loads a scene at once by build index, as the player's first scene or the editor's play of one scene.</summary>
        public static bool LoadScene(int aBuildIndex)
        {
            if (!_scenes.ContainsKey(aBuildIndex))
            {
                Console.WriteLine("Scene " + aBuildIndex + " couldn't be loaded because it is not in the build.");
                return false;
            }
            foreach (GameObject go in _objects.ToArray())
            {
                if (go && go.transform.parent == null && !go._dontDestroy)
                {
                    DestroyNow(go);
                }
            }
            _destroyQueue.Clear();
            _sceneIndex = aBuildIndex;
            _sceneName = _scenes[aBuildIndex].Key;
            _building = true;
            try
            {
                _scenes[aBuildIndex].Value();
            }
            finally
            {
                _building = false;
            }
            foreach (Component component in _components.ToArray())
            {
                if (!component._awoken && !(component is Transform))
                {
                    WakeComponent(component);
                }
            }
            Broadcast("OnLevelWasLoaded", aBuildIndex);
            return true;
        }

        public static bool LoadScene(string aName)
        {
            int index = IndexOf(aName);
            if (index < 0)
            {
                Console.WriteLine("Scene '" + aName + "' couldn't be loaded because it is not in the build.");
                return false;
            }
            return LoadScene(index);
        }

        /// <summary>Destroys everything and clears time, input and pending work, for tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            _objects.Clear();
            _components.Clear();
            _routines.Clear();
            _schedules.Clear();
            _destroyQueue.Clear();
            _requestedScene = -1;
            _sceneIndex = -1;
            _sceneName = "";
            _building = false;
            Time.ResetState();
            Input.ResetState();
            PlayerPrefs.ResetState();
            Application.ResetState();
            IronSource.ResetState();
            UnbiasedTime.ResetState();
        }

        // ------------------------------------------------------------------ Instantiate

        internal static Object Clone(Object aOriginal, Transform aParent, bool aSetPose, Vector3 aPosition, Quaternion aRotation)
        {
            GameObject source = aOriginal as GameObject;
            if (source == null && aOriginal is Component)
            {
                source = ((Component)aOriginal).gameObject;
            }
            // A null original also reaches this branch and comes back as null, while Unity's
            // Instantiate throws an ArgumentException.
            if (source == null)
            {
                Object copy = (Object)CopyValue(aOriginal, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0, true);
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> sources = new List<GameObject>();
            GameObject root = CopyTree(source, map, sources);
            root.name = source.name + "(Clone)";
            foreach (GameObject from in sources)
            {
                GameObject to = (GameObject)map[from];
                foreach (Component component in from._components)
                {
                    if (!(component is Transform) && !component._destroyed)
                    {
                        Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                        to.Attach(made);
                        map[component] = made;
                    }
                }
            }
            foreach (GameObject from in sources)
            {
                foreach (Component component in from._components)
                {
                    if (!(component is Transform) && !component._destroyed)
                    {
                        CopyFields(component, map[component], map, 0);
                    }
                }
            }
            root.transform.SetParentRaw(aParent);
            if (aSetPose)
            {
                root.transform.position = aPosition;
                root.transform.rotation = aRotation;
            }
            foreach (GameObject from in sources)
            {
                GameObject to = (GameObject)map[from];
                _objects.Add(to);
                foreach (Component component in to._components)
                {
                    if (!(component is Transform))
                    {
                        _components.Add(component);
                    }
                }
            }
            Wake(root);
            return (Object)map[aOriginal];
        }

        private static GameObject CopyTree(GameObject aSource, Dictionary<object, object> aMap, List<GameObject> aSources)
        {
            GameObject copy = new GameObject(aSource.name, true);
            copy.tag = aSource.tag;
            copy.layer = aSource.layer;
            copy._activeSelf = aSource._activeSelf;
            copy.transform.localPosition = aSource.transform.localPosition;
            copy.transform.localRotation = aSource.transform.localRotation;
            copy.transform.localScale = aSource.transform.localScale;
            aMap[aSource] = copy;
            aMap[aSource.transform] = copy.transform;
            aSources.Add(aSource);
            foreach (Transform child in aSource.transform._children)
            {
                GameObject childCopy = CopyTree(child.gameObject, aMap, aSources);
                childCopy.transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(object aFrom, object aTo, Dictionary<object, object> aMap, int aDepth)
        {
            bool allFields = !(aFrom is Object) && aFrom.GetType().Assembly == typeof(StandIn).Assembly;
            for (Type type = aFrom.GetType(); type != null && type != typeof(object) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || (!allFields && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    object value = CopyValue(field.GetValue(aFrom), aMap, aDepth, false);
                    if (value != Skip)
                    {
                        field.SetValue(aTo, value);
                    }
                }
            }
        }

        private static object CopyValue(object aValue, Dictionary<object, object> aMap, int aDepth, bool aForce)
        {
            if (aValue == null)
            {
                // A null string, array, list or serializable-class field stays null in the copy,
                // while Unity's serializer gives the copy an empty string, an empty array or list,
                // or a new instance.
                return null;
            }
            object mapped;
            if (aMap.TryGetValue(aValue, out mapped))
            {
                return mapped;
            }
            Type type = aValue.GetType();
            if ((aValue is Object && !aForce) || type.IsValueType || aValue is string)
            {
                return aValue;
            }
            if (aDepth > 10)
            {
                return Skip;
            }
            if (type.IsArray)
            {
                Array from = (Array)aValue;
                Array to = Array.CreateInstance(type.GetElementType(), from.Length);
                for (int i = 0; i < from.Length; i++)
                {
                    object item = CopyValue(from.GetValue(i), aMap, aDepth + 1, false);
                    to.SetValue(item == Skip ? from.GetValue(i) : item, i);
                }
                return to;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList from = (IList)aValue;
                IList to = (IList)Activator.CreateInstance(type);
                foreach (object element in from)
                {
                    object item = CopyValue(element, aMap, aDepth + 1, false);
                    to.Add(item == Skip ? element : item);
                }
                return to;
            }
            bool ours = type.Assembly != typeof(object).Assembly && !type.Assembly.FullName.StartsWith("System");
            if (ours && (aForce || type.IsDefined(typeof(SerializableAttribute), false)))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (constructor != null)
                {
                    constructor.Invoke(copy, null);
                }
                aMap[aValue] = copy;
                if (aValue is Object)
                {
                    ((Object)copy)._destroyed = false;
                    // Every field below Object is copied as it stands, private ones included, so a
                    // list or array is shared with the original, while Unity's Instantiate copies
                    // only serialized fields and gives the copy its own lists and arrays.
                    CopyAllFields(aValue, copy);
                }
                else
                {
                    CopyFields(aValue, copy, aMap, aDepth + 1);
                }
                return copy;
            }
            return Skip;
        }

        private static void CopyAllFields(object aFrom, object aTo)
        {
            for (Type type = aFrom.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(aTo, field.GetValue(aFrom));
                }
            }
            ((Object)aTo).name = ((Object)aFrom).name + "(Clone)";
        }
    }
}
