// Stand-in for the Unity engine's UI (Text, Image, Button, InputField, Dropdown), its events,
// SceneManager and UnityWebRequest. Value holders: nothing is drawn; a Button's onClick runs when
// the host clicks it.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Events
{
    /// <summary>
    /// Overview not given here: the file's first line of code has no number.
    /// </summary>
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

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
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Dropdown : Selectable
    {
        public int value;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The named scene replaces the current one at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.Load(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.Load(sceneName); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        /// <summary>
        /// A field in this stub; Unity's DownloadHandler.text is a read-only property that decodes
        /// the received bytes.
        /// </summary>
        public string text;
    }

    /// <summary>A GET done with the framework's HttpClient.</summary>
    public class UnityWebRequest
    {
        readonly string url;
        Task task;
        /// <summary>
        /// These are writable fields here, where Unity's UnityWebRequest exposes isNetworkError,
        /// isHttpError and error as read-only properties.
        /// </summary>
        public bool isNetworkError, isHttpError;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url); }

        public AsyncOperation SendWebRequest()
        {
            task = Task.Run(async () =>
            {
                try
                {
                    using (var client = new HttpClient())
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        downloadHandler.text = await response.Content.ReadAsStringAsync();
                        isHttpError = !response.IsSuccessStatusCode;
                        if (isHttpError) error = "HTTP/1.1 " + (int)response.StatusCode;
                    }
                }
                catch (HttpRequestException e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
            });
            return new Operation(task);
        }

        class Operation : AsyncOperation
        {
            readonly Task task;
            public Operation(Task task) { this.task = task; }
            public override bool isDone { get { return task.IsCompleted; } }
        }
    }
}
