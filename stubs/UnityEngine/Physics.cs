/*
 * Stand-in for the Unity engine: bodies and box colliders. Each step moves every body by its velocity
 * (slowed by its drag) and then, for each pair of enabled colliders where at least one has a body,
 * boxes that begin to overlap send OnTriggerEnter(other collider) to both objects when either is a
 * trigger, else OnCollisionEnter(collision). There is no collision response: walls don't block.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float drag;
		public float mass = 1f;
		public Vector3 velocity;

		public void AddForce(Vector3 force)
		{
			velocity = velocity + force * Time.deltaTime / mass;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Vector3 Size { get { return new Vector3(1, 1, 1); } }

		internal Vector3 Min { get { return transform.position - Extents; } }
		internal Vector3 Max { get { return transform.position + Extents; } }

		Vector3 Extents
		{
			get
			{
				Vector3 scale = transform.localScale;
				return new Vector3(Size.x * scale.x, Size.y * scale.y, Size.z * scale.z) / 2f;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal override Vector3 Size { get { return size; } }
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	internal static class Physics
	{
		static List<Collider> Colliders()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (Component component in Engine.Live())
			{
				Collider collider = component as Collider;
				if (collider != null && collider.enabled)
				{
					colliders.Add(collider);
				}
			}
			return colliders;
		}

		internal static void Step(HashSet<long> touching)
		{
			foreach (Component component in Engine.Live())
			{
				Rigidbody body = component as Rigidbody;
				if (body != null)
				{
					body.velocity = body.velocity * Math.Max(0f, 1f - body.drag * Time.deltaTime);
					body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
				}
			}

			List<Collider> colliders = Colliders();
			HashSet<long> before = new HashSet<long>(touching);
			touching.Clear();
			foreach (Collider a in colliders)
			{
				if (a.rigidbody == null)
				{
					continue;
				}
				foreach (Collider b in colliders)
				{
					// A pair of two bodies is seen once, from the one made first.
					if (b == a || (b.rigidbody != null && b.id < a.id) || !Overlap(a, b))
					{
						continue;
					}
					long pair = (long)Math.Min(a.id, b.id) << 32 | (long)Math.Max(a.id, b.id);
					touching.Add(pair);
					if (before.Contains(pair))
					{
						continue;
					}
					if (a.isTrigger || b.isTrigger)
					{
						Engine.SendMessage(a.gameObject, "OnTriggerEnter", b);
						Engine.SendMessage(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						Engine.SendMessage(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						Engine.SendMessage(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			}
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
			return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
		}

		// The collider whose top is highest among those that hold the point X, Z seen from above.
		internal static Collider Highest(Vector3 point)
		{
			Collider highest = null;
			foreach (Collider collider in Colliders())
			{
				Vector3 min = collider.Min, max = collider.Max;
				if (point.x >= min.x && point.x <= max.x && point.z >= min.z && point.z <= max.z
					&& (highest == null || max.y > highest.Max.y))
				{
					highest = collider;
				}
			}
			return highest;
		}
	}
}
