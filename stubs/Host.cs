// Stand-in for the Unity engine's player loop (not Unity itself). The start program and the tests
// use Host to register scenes, play frames, deliver messages and feed input; nothing here is
// Unity's API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float frameSeconds = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int frameCount;
        internal static int activeScene = -1;
        internal static int pendingScene = -1;

        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // The active objects, in the order they were made.
        public static GameObject[] Objects
        {
            get { return objects.Where(o => o.activeInHierarchy).ToArray(); }
        }

        public static GameObject Find(string name)
        {
            return Objects.FirstOrDefault(o => o.name == name);
        }

        public static void KeyUp(KeyCode key)
        {
            Input.keysUp.Add(key);
        }

        public static void Touch(params Touch[] touches)
        {
            Input.touches = touches;
        }

        // Plays frames of frameSeconds until that much real time has passed.
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frameSeconds); i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            if (pendingScene >= 0)
            {
                LoadScene();
            }
            frameCount++;
            // Time advances a fixed frameSeconds times Time.timeScale each frame, unlike Unity,
            // where deltaTime is the measured length of the frame; at timeScale 0 both deltaTime
            // and Time.time stand still here.
            Time.deltaTime = frameSeconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update", null);
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.frame < frameCount && Time.time >= coroutine.resumeAt - 1e-4f && !coroutine.Step())
                {
                    coroutines.Remove(coroutine);
                }
            }
            foreach (Invocation invocation in invokes.ToList())
            {
                if (invocation.owner == null)
                {
                    invokes.Remove(invocation);
                }
                else if (Time.time >= invocation.next - 1e-4f)
                {
                    invocation.next += invocation.rate;
                    Call(invocation.owner, invocation.method, null);
                }
            }
            foreach (KeyValuePair<Object, float> destroy in destroys.ToList())
            {
                if (Time.time >= destroy.Value - 1e-4f)
                {
                    destroys.Remove(destroy);
                    DestroyNow(destroy.Key);
                }
            }
            Input.keysUp.Clear();
            Input.touches = new Touch[0];
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        // A load destroys everything not kept through loads, then builds the scene.
        static void LoadScene()
        {
            activeScene = pendingScene;
            pendingScene = -1;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.keep).ToList())
            {
                DestroyNow(root);
            }
            scenes[activeScene].Value();
        }

        static void DestroyNow(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
            {
                if (obj is Component && !obj.destroyed)
                {
                    ((Component)obj).gameObject.components.Remove((Component)obj);
                    obj.destroyed = true;
                }
                return;
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            gameObject.destroyed = true;
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            objects.Remove(gameObject);
        }

        // Sends a message as GameObject.SendMessage does: the first component with a method of that
        // name, private or public, static or not, gets it, with the argument converted to the
        // parameter's type. Returns what went wrong, or null.
        public static string Send(string objectName, string method, string argument)
        {
            GameObject target = Find(objectName);
            if (target == null)
            {
                return "no active object named " + objectName;
            }
            foreach (Component component in target.components.ToList())
            {
                if (Method(component.GetType(), method) != null)
                {
                    // Only this first matching component is called; Unity's SendMessage calls the
                    // method on every MonoBehaviour of the object that has it, and passes its
                    // argument as given instead of converting text.
                    return Call(component, method, argument);
                }
            }
            return "no method " + method + " on " + objectName;
        }

        static MethodInfo Method(Type type, string method)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal static string Call(Component target, string method, string argument)
        {
            MethodInfo found = Method(target.GetType(), method);
            if (found == null)
            {
                return null;
            }
            try
            {
                object[] arguments = found.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                found.Invoke(found.IsStatic ? null : target, arguments);
                return null;
            }
            catch (Exception e)
            {
                // As in Unity, a failing script is logged and the frame goes on.
                Exception cause = e.InnerException ?? e;
                string error = cause.GetType().Name + " in " + target.GetType().Name + "." + method + ": " + cause.Message;
                Debug.Log(error);
                return error;
            }
        }

        internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = parent != null && source.active;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        // Field values are copied; references into the copied hierarchy point at the copies, arrays
        // are copied, and other references (dictionaries, lists) stay the copy's own.
        internal static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(source);
                    Array array = value as Array;
                    if (array != null)
                    {
                        array = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            array.SetValue(Mapped(array.GetValue(i), copies), i);
                        }
                        field.SetValue(copy, array);
                    }
                    else if (value == null || value is ValueType || value is string || value is Object)
                    {
                        field.SetValue(copy, Mapped(value, copies));
                    }
                }
            }
            MonoBehaviour behaviour = copy as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.awoken = false;
                behaviour.started = false;
            }
        }

        static object Mapped(object value, Dictionary<Object, Object> copies)
        {
            Object original = value as Object;
            return !ReferenceEquals(original, null) && copies.ContainsKey(original) ? copies[original] : value;
        }
    }
}
