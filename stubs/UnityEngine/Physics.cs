// Stand-in for the Unity engine, not the engine itself: rays and lines cast against the box colliders of
// active objects, the nearest hit on the layers of the mask.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider == null ? null : collider.transform;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			Vector3 along = direction.normalized;
			foreach (GameObject o in Engine.objects)
				if (o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
					foreach (Collider collider in o.GetComponents<Collider>())
						if (collider.Raycast(origin, along, out float distance) && distance <= hitInfo.distance)
							hitInfo = new RaycastHit { point = origin + along * distance, distance = distance, collider = collider };
			return hitInfo.collider != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
			Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
	}

	public abstract class Collider : Component
	{
		/// <summary>Where a ray from outside enters the collider; a ray from inside does not hit it.</summary>
		internal abstract bool Raycast(Vector3 origin, Vector3 direction, out float distance);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance)
		{
			Quaternion toLocal = Quaternion.Inverse(transform.rotation);
			Vector3 from = toLocal * (origin - transform.position) - center, along = toLocal * direction;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float half = size[i] / 2;
				if (Math.Abs(along[i]) < 1e-7f)
				{
					if (Math.Abs(from[i]) > half) far = float.NegativeInfinity;
					continue;
				}
				float t1 = (-half - from[i]) / along[i], t2 = (half - from[i]) / along[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near >= 0 && near <= far;
		}
	}
}
