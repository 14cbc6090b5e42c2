// Stand-in for the Unity engine, not the engine itself: the UI text and button, the
// button's click event, and the Audio namespace that two scripts import.
namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Button : Component
    {
        /// <summary>
        /// Unity's Button also lets onClick be set.
        /// </summary>
        public UnityEvent onClick { get; } = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.Audio
{
}
