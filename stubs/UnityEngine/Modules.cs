// Stand-in for Unity's UI, scene, event-system and analytics modules (UnityEngine.UI,
// UnityEngine.SceneManagement, UnityEngine.EventSystems, UnityEngine.Analytics): components that
// hold what is set, scene loading through the engine stand-in, and analytics events printed.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public float lineSpacing = 1;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        // No UI ray casting here: a touch is never over a UI object.
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        // No analytics service: the event's name is printed.
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics.CustomEvent " + customEventName);
    }
}
