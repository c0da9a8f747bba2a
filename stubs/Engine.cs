// Stand-in for the Unity engine: the frame loop, scenes, serialization, Debug, PlayerPrefs and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // For the host: runs frames as the engine would.
    public static class Engine
    {
        /// <summary>
        /// A fixed 0.02 s per frame, so one second is 50 frames; Unity's frame time is measured and
        /// varies from frame to frame.
        /// </summary>
        public const float deltaTime = 0.02f;
        public static int frameCount;
        internal static double time => frameCount * (double)deltaTime;
        internal static bool loading;
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame()
        {
            frameCount++;
            Scene scene = SceneManager.active;
            if (scene != null)
            {
                // Start before the first Update; what a Start creates starts in the same pass.
                for (int i = 0; i < scene.objects.Count; i++)
                {
                    GameObject gameObject = scene.objects[i];
                    if (!gameObject.destroyed && gameObject.activeInHierarchy)
                        foreach (Component component in gameObject.components.ToArray())
                            if (component is MonoBehaviour behaviour && !behaviour.started)
                            {
                                behaviour.started = true;
                                Call(behaviour, "Start");
                            }
                }
                Physics.MouseOver();
                // Only Start and Update are called in this stub; Unity also calls FixedUpdate and
                // LateUpdate each frame, which scripts here never receive.
                foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
                    if (behaviour.started)
                        Call(behaviour, "Update");
                foreach (UnityEngine.AI.NavMeshAgent agent in All<UnityEngine.AI.NavMeshAgent>())
                    agent.Step();
                // Bodies move by velocity alone, once per frame after Update, with no gravity,
                // drag or collision response, unlike Unity's physics, which steps at fixed
                // intervals.
                foreach (Rigidbody body in All<Rigidbody>())
                    body.transform.position += body.velocity * deltaTime;
                Physics.Triggers();
                foreach (Coroutine coroutine in coroutines.ToArray())
                {
                    if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                        coroutines.Remove(coroutine);
                    else if (coroutine.steppedFrame < frameCount && time >= coroutine.resumeAt - 1e-6 && !Step(coroutine))
                        coroutines.Remove(coroutine);
                }
            }
            Input.buttonDown = -1;
            foreach (Object obj in destroyQueue.ToArray())
                DestroyNow(obj);
            destroyQueue.Clear();
            scene?.objects.RemoveAll(o => o.destroyed);
            SceneManager.LoadPending();
        }

        // Components of the active scene's active objects, in creation order.
        internal static IEnumerable<T> All<T>()
        {
            if (SceneManager.active == null) yield break;
            foreach (GameObject gameObject in SceneManager.active.objects.ToArray())
                if (!gameObject.destroyed && gameObject.activeInHierarchy)
                    foreach (Component component in gameObject.components.ToArray())
                        if (component is T found && !component.destroyed)
                            yield return found;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                MarkDestroyed(gameObject);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        internal static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
                component.destroyed = true;
            foreach (Transform child in gameObject.transform.children)
                MarkDestroyed(child.gameObject);
        }

        // Awake runs once, for objects of a scene; while a scene is built it waits until all its objects exist.
        internal static void Awake(MonoBehaviour behaviour)
        {
            if (loading || behaviour.awoken || behaviour.gameObject.scene == null) return;
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        // Runs the script's method of that name, private or not, if it has one.
        internal static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            if (!methods.TryGetValue((behaviour.GetType(), name), out MethodInfo method))
                methods[(behaviour.GetType(), name)] = method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        // On every script of the object.
        internal static void Send(GameObject gameObject, string name, params object[] args)
        {
            foreach (Component component in gameObject.components.ToArray())
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                    Call(behaviour, name, args);
        }

        // As the engine's console prints an exception: type and message, then the scripts' frames where it was thrown.
        internal static void Report(Exception e) => Console.WriteLine(string.Join("\n", new[] { e.GetType().Name + ": " + e.Message }
            .Concat((e.StackTrace ?? "").Split('\n').Where(frame => !frame.Contains(" System.") && !frame.Contains(" UnityEngine.")))));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            if (Step(coroutine))
                coroutines.Add(coroutine);
            return coroutine;
        }

        // Runs to the next yield; false once the coroutine has ended.
        static bool Step(Coroutine coroutine)
        {
            coroutine.steppedFrame = frameCount;
            try
            {
                if (!coroutine.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
            coroutine.resumeAt = time + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }

    static class Serialization
    {
        // The fields the engine serializes: public or [SerializeField], of a type it can store.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsInitOnly && !field.IsNotSerialized && Stored(field.FieldType))
                        yield return field;
        }

        static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsPlainClass(Type type) => type.IsClass && type != typeof(string) && !type.IsArray && !type.IsGenericType && !typeof(Delegate).IsAssignableFrom(type)
            && (type.Attributes & TypeAttributes.Serializable) != 0;

        static bool Stored(Type type) => type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
            || (type.IsArray && type.GetArrayRank() == 1 && Stored(type.GetElementType()))
            || (IsList(type) && Stored(type.GetGenericArguments()[0])) || IsPlainClass(type);

        // Arrays, lists, strings and [Serializable] classes start empty, not null.
        internal static void FillEmpty(object obj)
        {
            foreach (FieldInfo field in Fields(obj.GetType()))
                if (field.GetValue(obj) == null)
                {
                    Type type = field.FieldType;
                    if (type == typeof(string))
                        field.SetValue(obj, "");
                    else if (type.IsArray)
                        field.SetValue(obj, Array.CreateInstance(type.GetElementType(), 0));
                    else if (IsList(type) || IsPlainClass(type))
                    {
                        object made = Activator.CreateInstance(type);
                        FillEmpty(made);
                        field.SetValue(obj, made);
                    }
                }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Fields(from.GetType()))
                field.SetValue(to, Copy(field.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object copy) ? copy : obj;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(Copy(array.GetValue(i), map), i);
                    return newArray;
                case IList list when IsList(value.GetType()):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        newList.Add(Copy(item, map));
                    return newList;
            }
            if (!IsPlainClass(value.GetType())) return value;
            object made = Activator.CreateInstance(value.GetType());
            CopyFields(value, made, map);
            return made;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message == null ? "Null" : message.ToString());
        /// <summary>
        /// Prints exactly as Log does; Unity marks the entry as an error in its console.
        /// </summary>
        public static void LogError(object message) => Log(message);
        // Nothing is drawn: there is no renderer here.
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    public static class PlayerPrefs
    {
        // Where Save writes its key=value lines; the host may point it elsewhere.
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity-stand-in", "playerprefs.txt");
        /// <summary>
        /// Starts empty on each run and is never read back from the file, unlike Unity, which loads
        /// the values saved in earlier sessions.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, ints.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Application
    {
        // For the host: set by Quit, ends its loop.
        public static bool quitRequested;
        /// <summary>
        /// Unity closes the player on Quit and ignores it in the editor; this stub only sets the
        /// flag.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    // Unity's scene is a struct; a class serves here.
    public class Scene
    {
        public int buildIndex;
        internal readonly List<GameObject> objects = new List<GameObject>();
    }

    public static class SceneManager
    {
        // For the host: the scenes' builders, in build order.
        public static readonly List<Action> sceneBuilders = new List<Action>();
        internal static Scene active;
        static int pending = -1;

        public static Scene GetActiveScene() => active;

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= sceneBuilders.Count)
                Debug.LogError("Scene with build index " + sceneBuildIndex + " is not in the build; nothing is loaded.");
            else
                pending = sceneBuildIndex;
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            if (active != null)
                foreach (GameObject gameObject in active.objects)
                    Engine.MarkDestroyed(gameObject);
            active = new Scene { buildIndex = index };
            Engine.loading = true;
            try
            {
                sceneBuilders[index]();
            }
            finally
            {
                Engine.loading = false;
            }
            foreach (GameObject gameObject in active.objects.ToArray())
                foreach (Component component in gameObject.components.ToArray())
                    if (component is MonoBehaviour behaviour)
                        Engine.Awake(behaviour);
        }
    }
}
