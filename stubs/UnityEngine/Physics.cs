// A plain stand-in for the Unity engine: physics as plain state with no simulation. Forces change
// velocities, contacts come from the host, and rays hit box colliders.
using System;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public float mass = 1;

		/// <summary>A force over one physics step; a kinematic body takes none.</summary>
		public void AddForce(Vector3 force)
		{
			if (!isKinematic) {
				velocity += force / mass * Time.fixedDeltaTime;
			}
		}

		public void AddTorque(Vector3 torque)
		{
			if (!isKinematic) {
				angularVelocity += torque / mass * Time.fixedDeltaTime;
			}
		}

		public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));

		public void AddExplosionForce(float force, Vector3 position, float radius) => AddForce((transform.position - position).normalized * force);

		public void WakeUp() { }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		/// <summary>Points from the other collider towards the one that is told.</summary>
		public Vector3 normal;
	}

	/// <summary>A contact as the host delivers it.</summary>
	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>The nearest active box collider along the ray, taken as axis aligned.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (BoxCollider box in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider>()) {
				Vector3 c = box.transform.TransformPoint(box.center);
				Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
				float near = 0, far = float.PositiveInfinity;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] min = { c.x - Math.Abs(half.x), c.y - Math.Abs(half.y), c.z - Math.Abs(half.z) }, max = { c.x + Math.Abs(half.x), c.y + Math.Abs(half.y), c.z + Math.Abs(half.z) };
				for (int i = 0; i < 3 && near <= far; i++) {
					if (Math.Abs(d[i]) < 1e-9f) {
						if (o[i] < min[i] || o[i] > max[i]) {
							near = float.PositiveInfinity;
						}
					} else {
						float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
						near = Math.Max(near, Math.Min(t1, t2));
						far = Math.Min(far, Math.Max(t1, t2));
					}
				}
				if (near <= far && near < hitInfo.distance) {
					hitInfo = new RaycastHit { collider = box, distance = near, point = ray.origin + ray.direction * near };
				}
			}
			return hitInfo.collider != null;
		}
	}

	/// <summary>An orthographic camera looking along its forward axis.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The object tagged MainCamera.</summary>
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) * orthographicSize * Screen.width / Screen.height;
			float y = (position.y / Screen.height * 2 - 1) * orthographicSize;
			return new Ray(transform.position + transform.rotation * new Vector3(x, y, 0), transform.forward);
		}
	}
}
