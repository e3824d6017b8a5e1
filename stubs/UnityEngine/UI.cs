// Stand-in for the Unity engine (not Unity's code): UI graphics, the event system's pointer look-up and scene management.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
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

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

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
            UnityEngine.UI.GraphicRaycaster.Collect(null, eventData.position, raycastResults);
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

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            crossFadeTarget = alpha;
            crossFadeDuration = duration;
        }

        // a screen-space graphic: its rectangle in pixels around its position
        internal bool Holds(Vector2 point)
        {
            var rt = transform as RectTransform;
            if (rt == null) return false;
            Vector3 scale = rt.lossyScale;
            Vector3 p = rt.position;
            float halfW = rt.sizeDelta.x * scale.x / 2f, halfH = rt.sizeDelta.y * scale.y / 2f;
            return point.x >= p.x - halfW && point.x <= p.x + halfW && point.y >= p.y - halfH && point.y <= p.y + halfH;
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

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        float current;
        public float minValue;
        public float maxValue = 1f;

        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, minValue, maxValue); }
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
