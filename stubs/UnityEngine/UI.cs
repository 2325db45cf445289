// Stand-in for Unity's UI and input events (UnityEngine.UI.Image, UnityEngine.EventSystems) and web requests
// (UnityEngine.Networking). An Image logs the sprite it is given, as there is no screen to show it on.
namespace UnityEngine.UI
{
    /// <summary>
    /// Image logs each sprite's texture size and, unlike Unity, throws NullReferenceException for a
    /// null sprite; UnityWebRequest.Send fetches at once through WWW instead of running in the
    /// background.
    /// </summary>
    public class Image : Component
    {
        Sprite shown;

        public Sprite sprite
        {
            get => shown;
            set
            {
                shown = value;
                Debug.Log("Image " + name + " shows a " + value.texture.width + "x" + value.texture.height + " sprite");
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : System.IDisposable
    {
        string url;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }

        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerTexture() };

        public AsyncOperation Send()
        {
            WWW www = new WWW(url);
            error = www.error;
            ((DownloadHandlerTexture)downloadHandler).texture = www.texture;
            return new AsyncOperation();
        }

        public void Dispose() => downloadHandler = null;
    }

    public class DownloadHandler { }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; internal set; }
    }
}
