// Stand-in of the Unity engine: Camera. Draws nothing; projects between world, viewport and
// screen as Unity does (looks down its +Z, screen origin bottom-left, pixels of Screen or of the
// target texture).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField]
		float m_FieldOfView = 60f;
		[SerializeField]
		float m_NearClipPlane = 0.3f;
		[SerializeField]
		float m_FarClipPlane = 1000f;
		[SerializeField]
		bool m_Orthographic;
		[SerializeField]
		float m_OrthographicSize = 5f;
		[SerializeField]
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		[SerializeField]
		float m_Depth;
		[SerializeField]
		CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		[SerializeField]
		Color m_BackgroundColor = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0.0196078438f);
		[SerializeField]
		RenderTexture m_TargetTexture;

		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		public Color backgroundColor { get { return m_BackgroundColor; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

		// Normalized viewport rectangle, clamped to 0..1 as Unity.
		public Rect rect
		{
			get { return m_Rect; }
			set
			{
				float xMin = Mathf.Clamp01(value.xMin), yMin = Mathf.Clamp01(value.yMin);
				float xMax = Mathf.Clamp01(value.xMax), yMax = Mathf.Clamp01(value.yMax);
				m_Rect = Rect.MinMaxRect(xMin, yMin, Mathf.Max(xMin, xMax), Mathf.Max(yMin, yMax));
			}
		}

		float TargetWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
		float TargetHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

		Rect pixelRect
		{
			get
			{
				float w = TargetWidth, h = TargetHeight;
				return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
			}
		}

		// Width over height of the viewport.
		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		// Enabled cameras on active objects, by depth.
		static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy)
						list.Add(c);
				}
				// Stable sort by depth.
				List<Camera> sorted = new List<Camera>();
				foreach (Camera c in list)
				{
					int i = sorted.Count;
					while (i > 0 && sorted[i - 1].depth > c.depth)
						i--;
					sorted.Insert(i, c);
				}
				return sorted.ToArray();
			}
		}

		// Draws nothing; a target texture is cleared to the background colour.
		public void Render()
		{
			if (m_TargetTexture != null)
				m_TargetTexture.m_ClearColor = m_BackgroundColor;
		}

		// Half height of the view at a depth.
		float HalfHeight(float z)
		{
			if (m_Orthographic)
				return m_OrthographicSize;
			return Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;
		}

		// Camera space: x right, y up, z forward (distance in front of the camera).
		Vector3 ToCameraSpace(Vector3 world)
		{
			return Quaternion.Inverse(transform.rotation) * (world - transform.position);
		}

		Vector3 FromCameraSpace(Vector3 local)
		{
			return transform.position + transform.rotation * local;
		}

		Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = ToCameraSpace(position);
			float hh = HalfHeight(c.z);
			float hw = hh * aspect;
			return new Vector3((c.x / hw + 1f) * 0.5f, (c.y / hh + 1f) * 0.5f, c.z);
		}

		Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeight(position.z);
			float hw = hh * aspect;
			return FromCameraSpace(new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z));
		}

		Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		// z of the result is the distance in front of the camera, in world units.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		// position.z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
			if (m_Orthographic)
				return new Ray(origin, transform.rotation * Vector3.forward);
			return new Ray(origin, origin - transform.position);
		}

		// From the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
