// Stand-in for the engine's UI, events, event system, scene manager and web access
// (UnityEngine.UI, .Events, .EventSystems, .SceneManagement, .Networking and WWW). There is no
// network: file:// and plain paths read the file, any other address fails.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveAllListeners() => m_Calls.Clear();
        public void RemoveListener(UnityAction call) => m_Calls.Remove(call);
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_Calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (var c in m_Calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() => current = this;
        void OnDisable() { if (current == this) current = null; }

        /// <summary>Whether the press now held was given on UI: the player's clicks are, its swipes are not.</summary>
        public bool IsPointerOverGameObject(int pointerId) => Input.touchCount > 0 && Input.s_PressOnUI;
    }
}

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        /// <summary>onValueChanged fires only when the value changes.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class Graphic : UIBehaviour { }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;

        /// <summary>Sizes the rect to the sprite's pixels.</summary>
        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rt) rt.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame: the scene's objects go and the named scene is built.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}

namespace UnityEngine
{
    /// <summary>Reads a local file at once; any other address fails, as with no network.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url) { Web.Fetch(url, out var data, out var err); bytes = data; error = err; }
        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone => true;
        public override bool keepWaiting => false;

        /// <summary>A failed image gives the engine's small error texture.</summary>
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                return error == null && tex.LoadImage(bytes) ? tex : Texture2D.Error();
            }
        }

        public void Dispose() { }
    }

    static class Web
    {
        internal static void Fetch(string url, out byte[] data, out string error)
        {
            data = null;
            error = null;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (path.Contains("://")) { error = "Cannot resolve destination host"; return; }
            try { data = File.ReadAllBytes(path); }
            catch (Exception e) { error = e.Message; }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        string m_Url;
        public static UnityWebRequest Get(string uri) => new UnityWebRequest { m_Url = uri };
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }
        public bool isNetworkError => error != null;
        /// <summary>Only local files are read, and they carry no HTTP status.</summary>
        public bool isHttpError => false;

        public AsyncOperation Send()
        {
            Web.Fetch(m_Url, out var data, out var err);
            downloadHandler.data = data;
            error = err;
            return new AsyncOperation { isDone = true };
        }

        public void Dispose() { }
    }
}
