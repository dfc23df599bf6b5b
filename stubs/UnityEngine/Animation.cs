// A plain stand-in for the Unity engine: the animator, the camera, UI images and the Input System's callback context.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        // Trigger name to method name: the animation events of the game's clips, called when the trigger is set.
        public readonly Dictionary<string, string> events = new Dictionary<string, string>();
        public string lastTrigger;
        float triggerTime;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            triggerTime = Time.time;
            if (events.TryGetValue(name, out string method))
            {
                // The method is called at once here. Unity calls an animation event only when the
                // playing clip reaches it.
                gameObject.Send(method);
            }
        }

        // The state of the last trigger; its clips last a second.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = lastTrigger, normalizedTime = Time.time - triggerTime };
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }

        public bool IsName(string name) => name == state;
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext
        {
            readonly object value;

            public CallbackContext(object value, bool started, bool canceled)
            {
                this.value = value;
                this.started = started;
                this.canceled = canceled;
            }

            public bool started { get; }
            public bool canceled { get; }

            public T ReadValue<T>() where T : struct => value is T t ? t : default;
        }
    }
}
