// A plain stand-in for the Unity engine, which these machines lack: boxes, rays, triggers and bodies.
using System;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
		// Rotation is ignored.
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.localScale;
				return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x * scale.x, size.y * scale.y, 0));
			}
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		// The nearest box on a layer of the mask that the segment from origin to origin + direction * distance meets.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction * distance;
			var hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (Component c in Host.components)
			{
				var box = c as BoxCollider2D;
				if (box == null || !box.isActiveAndEnabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Bounds b = box.bounds;
				float enter = 0, exit = 1;
				for (int axis = 0; axis < 2; axis++)
				{
					float o = axis == 0 ? origin.x : origin.y, step = axis == 0 ? d.x : d.y;
					float min = axis == 0 ? b.min.x : b.min.y, max = axis == 0 ? b.max.x : b.max.y;
					if (Math.Abs(step) < 1e-9f)
					{
						if (o < min || o > max) exit = -1;
						continue;
					}
					float t1 = (min - o) / step, t2 = (max - o) / step;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter <= exit && enter < nearest)
				{
					nearest = enter;
					hit.collider = box;
				}
			}
			return hit;
		}
	}

	public enum ForceMode { Impulse }

	// Each fixed step moves the body by its velocity.
	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass; }
	}
}
