// Stand-in for the Unity engine: Camera (projection maths; Render only clears its target texture).
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Depth = 3 }

	public class Camera : Behaviour
	{
		public float depth;
		public bool orthographic;
		public float orthographicSize = 100f;
		public float fieldOfView = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		// Unity's default background colour, which Render clears the target texture to.
		static readonly Color background = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);

		public float aspect { get { Rect r = pixelRect; return r.width / r.height; } }
		// The whole screen or target texture (the viewport rect is never changed here).
		public Rect pixelRect
		{
			get { return targetTexture != null ? new Rect(0, 0, targetTexture.width, targetTexture.height) : new Rect(0, 0, Screen.width, Screen.height); }
		}

		// View space looks down -z (OpenGL); the transform's scale is left out, as Unity does.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 flip = Matrix4x4.identity; flip.m22 = -1;
				return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
		}
		public Matrix4x4 projectionMatrix
		{
			get
			{
				float n = nearClipPlane, f = farClipPlane;
				Matrix4x4 p = new Matrix4x4();
				if (orthographic)
				{
					p.m00 = 1f / (orthographicSize * aspect); p.m11 = 1f / orthographicSize;
					p.m22 = -2f / (f - n); p.m23 = -(f + n) / (f - n); p.m33 = 1;
				}
				else
				{
					float c = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
					p.m00 = c / aspect; p.m11 = c;
					p.m22 = -(f + n) / (f - n); p.m23 = -2f * f * n / (f - n); p.m32 = -1;
				}
				return p;
			}
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }

		public Ray ViewportPointToRay(Vector3 v)
		{
			Matrix4x4 inv = (projectionMatrix * worldToCameraMatrix).inverse;
			Vector3 a = inv.MultiplyPoint(new Vector3(2 * v.x - 1, 2 * v.y - 1, -1)), b = inv.MultiplyPoint(new Vector3(2 * v.x - 1, 2 * v.y - 1, 1));
			return new Ray(a, b - a);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }

		// z of the result: distance in front of the camera along its view direction.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(p);
			Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1);
			return new Vector3((clip.x / clip.w + 1) * 0.5f, (clip.y / clip.w + 1) * 0.5f, -view.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

		// Nothing is drawn: the target texture is cleared to the background colour (unless the flags keep it).
		public void Render()
		{
			if (targetTexture != null && clearFlags != CameraClearFlags.Depth) targetTexture.Fill(background);
		}

		public static Camera[] allCameras
		{
			get
			{
				return FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray();
			}
		}
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
	}
}
