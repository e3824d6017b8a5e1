// Stand-in for the Unity engine (not Unity's code): UI graphics, events, the event system's pointer look-up and taps,
// and scene management.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
    }

    public enum EventTriggerType { PointerDown }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            foreach (Entry entry in triggers)
            {
                if (entry.eventID == EventTriggerType.PointerDown) entry.callback.Invoke(eventData);
            }
        }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        GameObject pressed;

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        void OnEnable()
        {
            if (current == null) current = this;
        }

        void OnDisable()
        {
            if (current == this) current = null;
        }

        /// <summary>The enabled graphics, on active objects, whose screen rectangle holds the pointer.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Results stay in the order the host lists its components and are not sorted, and
            // their distance is left at zero, unlike Unity, which sorts raycast results so that
            // the topmost graphic comes first.
            GraphicRaycaster.Collect(null, eventData.position, raycastResults);
        }

        // the input module: a press on a graphic goes to the first object up from it that takes pointer events and
        // selects it; a release over the same object clicks its Button
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                pressed = PointerHandler();
                if (pressed == null) return;
                var eventData = new PointerEventData(this) { position = Input.mousePosition };
                foreach (EventTrigger trigger in pressed.GetComponents<EventTrigger>()) trigger.OnPointerDown(eventData);
                Selectable selectable = pressed.GetComponent<Selectable>();
                if (selectable != null && selectable.interactable) SetSelectedGameObject(pressed);
            }
            else if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                Button button = pressed.GetComponent<Button>();
                bool over = PointerHandler() == pressed;
                pressed = null;
                if (over && button != null && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
            }
        }

        GameObject PointerHandler()
        {
            var hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, hits);
            // The last hit is taken as the one under the pointer, whereas Unity's input module
            // takes the first result after sorting.
            for (Transform t = hits.Count > 0 ? hits[hits.Count - 1].gameObject.transform : null; t != null; t = t.parent)
            {
                if (t.GetComponent<Selectable>() != null || t.GetComponent<EventTrigger>() != null) return t.gameObject;
            }
            return null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        /// <summary>The alpha the last CrossFadeAlpha faded to, and over how long.</summary>
        public float crossFadeTarget = 1f;
        public float crossFadeDuration;

        /// <summary>
        /// Only the target alpha and duration are recorded and nothing fades, unlike Unity, which
        /// tweens the graphic's rendered alpha over the duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            crossFadeTarget = alpha;
            crossFadeDuration = duration;
        }

        // its rectangle around its position: in pixels on a screen-space canvas, as the main camera sees it in the world
        internal bool Holds(Vector2 point)
        {
            // The rectangle is centred on the transform's position and ignores pivot and rotation,
            // unlike Unity, which tests against the RectTransform's actual corners.
            var rt = transform as RectTransform;
            if (rt == null) return false;
            Vector3 scale = rt.lossyScale;
            var half = new Vector3(rt.sizeDelta.x * scale.x / 2f, rt.sizeDelta.y * scale.y / 2f, 0f);
            Vector3 min = rt.position - half, max = rt.position + half;
            Canvas canvas = GetComponentInParent<Canvas>();
            if (canvas != null && canvas.renderMode == RenderMode.WorldSpace)
            {
                min = Camera.main.WorldToScreenPoint(min);
                max = Camera.main.WorldToScreenPoint(max);
                if (min.z < Camera.main.nearClipPlane) return false;
            }
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>The host sets its value as a drag would: a change is sent to onValueChanged.</summary>
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float current;
        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return current; }
            set
            {
                float next = Mathf.Clamp(value, minValue, maxValue);
                if (next == current) return;
                current = next;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Collect(transform, eventData.position, resultAppendList);
        }

        internal static void Collect(Transform under, Vector2 point, List<RaycastResult> results)
        {
            foreach (Component c in Host.Components())
            {
                var g = c as Graphic;
                if (g != null && !c.isDestroyed && g.enabled && g.raycastTarget && g.gameObject.activeInHierarchy
                    && (under == null || g.transform.IsChildOf(under)) && g.Holds(point))
                {
                    results.Add(new RaycastResult { gameObject = g.gameObject });
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings { get { return Host.SceneCount; } }

        public static Scene GetActiveScene() { return new Scene { name = Host.ActiveSceneName, buildIndex = Host.ActiveSceneIndex }; }

        /// <summary>Ends the current scene's objects and builds the named one at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Host.RequestLoad(sceneName); }

        public static void LoadScene(int sceneBuildIndex) { Host.RequestLoad(sceneBuildIndex); }
    }
}
