// Stand-in for Unity UI Extensions' UISelectableExtension: raises press, held (each frame) and
// release events for the button it sits on. Not the package's code.
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class UISelectableExtension : MonoBehaviour
    {
        public UnityEvent OnButtonPress = new UnityEvent();
        public UnityEvent OnButtonHeld = new UnityEvent();
        public UnityEvent OnButtonRelease = new UnityEvent();
        bool pressed;

        /// <summary>The pointer goes down on the button (the host's hold command).</summary>
        public void Press()
        {
            pressed = true;
            OnButtonPress.Invoke();
        }

        public void Release()
        {
            pressed = false;
            OnButtonRelease.Invoke();
        }

        void Update()
        {
            if (pressed)
                OnButtonHeld.Invoke();
        }
    }
}
