// Stand-in for the Unity engine (UnityEngine): Camera, projecting for real (perspective or orthographic) onto the
// 800 x 480 screen from its transform's world position and rotation.
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float aspect { get { return Screen.width / (float)Screen.height; } }

		// The first enabled camera on an active object.
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.SceneObjects(typeof(Camera), false))
					if (((Camera)o).enabled) return (Camera)o;
				return null;
			}
		}

		// Half the view's height and width at one unit of depth (perspective) or in world units (orthographic).
		void HalfExtents(out float halfW, out float halfH)
		{
			halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			halfW = halfH * aspect;
		}

		// position: pixels (origin bottom left), z = depth in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfW, halfH;
			HalfExtents(out halfW, out halfH);
			float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
			float k = orthographic ? 1f : position.z;
			Vector3 local = new Vector3(nx * halfW * k, ny * halfH * k, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float halfW, halfH;
			HalfExtents(out halfW, out halfH);
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float k = orthographic ? 1f : local.z;
			return new Vector3(
				(local.x / (halfW * k) + 1f) * 0.5f * Screen.width,
				(local.y / (halfH * k) + 1f) * 0.5f * Screen.height,
				local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, direction);
		}
	}
}
