// A plain stand-in for the Unity engine: objects, components and behaviours, with coroutines and Invoke.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o)
        {
            // Only a null reference counts as false here; Unity's bool conversion is also false
            // for a destroyed object.
            return o is not null;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Calls the method by name on each of its components that has it, as Unity sends its messages.
        internal void Send(string method, params object[] args)
        {
            components.ToList().ForEach(c => c.Call(method, args));
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // Calls a method of this component by name, as Unity calls its messages; nothing when it has none.
        internal void Call(string method, params object[] args)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get
            {
                if (parent == null)
                {
                    return localPosition;
                }
                Vector3 p = parent.position, s = parent.localScale;
                // Only the parent's own position and scale enter here, with no rotation; Unity
                // composes rotation and scale through every ancestor.
                return new Vector3(p.x + localPosition.x * s.x, p.y + localPosition.y * s.y, p.z + localPosition.z * s.z);
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 p = parent.position, s = parent.localScale;
                localPosition = new Vector3((value.x - p.x) / s.x, (value.y - p.y) / s.y, (value.z - p.z) / s.z);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.pending.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.pending.Remove(routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.pending.Add(new Coroutine { owner = this, method = methodName, due = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.pending.RemoveAll(c => c.owner == this && c.method == methodName);
        }
    }

    // A running coroutine, or a pending Invoke when it has a method name.
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal float due;

        internal void Step()
        {
            if (method != null)
            {
                Engine.pending.Remove(this);
                owner.Call(method);
            }
            else if (routine.MoveNext())
            {
                // Any value other than WaitForSeconds resumes a frame later here. That includes
                // the Coroutine that StartCoroutine returns, which Unity would wait on until it
                // ends.
                due = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime);
            }
            else
            {
                Engine.pending.Remove(this);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so nothing is added; Unity's AddComponent also adds the required
        /// component.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}
