// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): state only, nothing is drawn.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : MonoBehaviour
    {
        bool on;
        // 和 Unity 一样，值改变时发出 onValueChanged
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke();
                }
            }
        }
        /// <summary>
        /// Unity's Toggle.onValueChanged is a UnityEvent&lt;bool&gt; that passes the new value, but
        /// this stub's event takes no argument, so a listener has to read isOn.
        /// </summary>
        public UnityEvent onValueChanged = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }
}
