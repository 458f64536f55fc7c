// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events) and
// Sprite: Text, Image, Button with onClick, Slider, CanvasScaler, the pointer handler interfaces
// that a tap reaches, and RectTransformUtility.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores cam and returns true in every case, treating the screen point as a world
            // point; Unity projects through the camera.
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    namespace Events
    {
        public delegate void UnityAction();

        public class UnityEvent
        {
            readonly List<UnityAction> listeners = new List<UnityAction>();
            public void AddListener(UnityAction call) => listeners.Add(call);
            public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
        }
    }

    namespace EventSystems
    {
        public class PointerEventData { }
        public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
        public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
        public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    }

    namespace UI
    {
        public class Graphic : Behaviour
        {
            public Color color = Color.white;
        }

        public class Text : Graphic
        {
            public string text = "";
        }

        public class Image : Graphic
        {
            public Sprite sprite;
            public float fillAmount = 1;
            public void SetNativeSize()
            {
                if (sprite != null && transform is RectTransform rt) rt.sizeDelta = sprite.rect.size;
            }
        }

        public class Button : Behaviour
        {
            public Events.UnityEvent onClick = new Events.UnityEvent();
        }

        public class Slider : Behaviour
        {
            float current;
            public float value { get => current; set => current = System.Math.Clamp(value, 0f, 1f); }
        }

        public class CanvasScaler : Behaviour
        {
            public float matchWidthOrHeight;
        }
    }
}
