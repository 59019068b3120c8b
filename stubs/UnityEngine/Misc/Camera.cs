// Stand-in for the Unity engine: Camera (orthographic, looking down +z, no rotation) and Screen (fixed 720x1280 portrait).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera mainCamera;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return pixelWidth / (float)pixelHeight; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get
            {
                if (mainCamera != null && mainCamera.enabled)
                    return mainCamera;
                GameObject tagged = GameObject.FindGameObjectWithTag("MainCamera");
                mainCamera = tagged != null ? tagged.GetComponent<Camera>() : null;
                // With no camera tagged MainCamera, this stub builds one at z -10 and keeps it
                // across scene loads, where Unity returns null.
                if (mainCamera == null)
                {
                    GameObject go = new GameObject("Main Camera");
                    go.tag = "MainCamera";
                    go.transform.position = new Vector3(0f, 0f, -10f);
                    mainCamera = go.AddComponent<Camera>();
                    DontDestroyOnLoad(go);
                }
                return mainCamera;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            float h = orthographicSize;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * h * aspect, p.y + (v.y - 0.5f) * 2f * h, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            float h = orthographicSize;
            return new Vector3((w.x - p.x) / (2f * h * aspect) + 0.5f, (w.y - p.y) / (2f * h) + 0.5f, w.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = WorldToViewportPoint(w);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static float dpi { get { return 320f; } }
    }
}
