// Stand-in for Unity's UI, events and scene loading, which are not on these machines: the parts that
// the game's scripts and the example call. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public enum Type { Simple }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene builders, by scene name, that the example registers: the scenes are built in code.</summary>
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>At the end of the frame the scene's roots, but those kept by DontDestroyOnLoad, give way to the new scene.</summary>
        public static void LoadScene(string sceneName) => Loop.sceneToLoad = sceneName;
    }
}
