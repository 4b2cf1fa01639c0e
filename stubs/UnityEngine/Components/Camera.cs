// Stand-in for Unity's Camera: the MainCamera-tagged live camera and a 60-degree, 16:9 viewport projection; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float aspect { get; } = 16f / 9f;
        public float fieldOfView { get; set; } = 60f;

        // The first enabled camera on a live, active GameObject tagged "MainCamera"; null if there is none.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        // x, y in 0..1 across the view (0.5, 0.5 = centre), z = distance along the camera's forward axis.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float x = Vector3.Dot(d, transform.right), y = Vector3.Dot(d, transform.up), z = Vector3.Dot(d, transform.forward);
            float halfHeight = z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(0.5f + x / (2f * halfHeight * aspect), 0.5f + y / (2f * halfHeight), z);
        }
    }
}
