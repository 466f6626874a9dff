// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// the UI components the scripts touch, as plain objects. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>No UI object is ever under the pointer or selected.</summary>
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight = 0.5f;
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
