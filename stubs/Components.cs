// Stand-in for the Unity engine: the navigation agent, renderers, UI and TextMeshPro types the scripts use.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    [System.Serializable]
    public class Material
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        // Starts as this renderer's own Material.
        public Material material;
    }

    public class Sprite : Object { }
}

namespace UnityEngine.AI
{
    // Walks straight to its destination at speed: no navigation mesh is computed here.
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public Vector3 velocity;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Step()
        {
            if (destination == null) return;
            Vector3 way = destination.Value - transform.position;
            if (way.magnitude <= speed * Engine.deltaTime)
            {
                transform.position = destination.Value;
                velocity = Vector3.zero;
                return;
            }
            velocity = way.normalized * speed;
            transform.position += velocity * Engine.deltaTime;
        }
    }

    public class NavMeshPath { }
}

namespace Unity.AI.Navigation
{
    // Nothing to bake: agents here walk straight.
    public class NavMeshSurface : UnityEngine.Component
    {
        public void BuildNavMesh() { }
    }
}

namespace UnityEngine.Events
{
    // The handlers a scene wires to a button; an exception in one is printed and the rest still run.
    public class UnityEvent
    {
        readonly List<System.Action> calls = new List<System.Action>();
        public void AddListener(System.Action call) => calls.Add(call);

        public void Invoke()
        {
            foreach (System.Action call in calls.ToArray())
            {
                try { call(); }
                catch (System.Exception e) { Engine.Report(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine
{
    public class RectTransform : Component { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component { }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : UnityEngine.Component
    {
        public int value;
    }
}
