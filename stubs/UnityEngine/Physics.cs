// Part of the stand-in engine that replaces Unity here: plain rigid bodies, box triggers and a ground plane.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity, angularVelocity;
		public bool freezeRotation, isKinematic;

		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass; }

		/// <summary>
		/// Adds the torque straight to angularVelocity, unlike Unity, which scales it by the
		/// inertia tensor; Step never turns the body with it.
		/// </summary>
		public void AddTorque(float x, float y, float z) { angularVelocity += new Vector3(x, y, z); }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		internal virtual bool Overlaps(Collider other) { return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		internal Vector3 Min { get { return transform.position + center - size / 2; } }
		internal Vector3 Max { get { return transform.position + center + size / 2; } }

		internal override bool Overlaps(Collider other)
		{
			var b = other as BoxCollider;
			if (b == null) return false;
			Vector3 aMin = Min, aMax = Max, bMin = b.Min, bMax = b.Max;
			return aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;
		}
	}

	internal static class Physics
	{
		const float Gravity = 9.81f;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); }

		internal static void Step()
		{
			float dt = Engine.FixedStep;
			foreach (Component c in Engine.components.ToArray())
			{
				if (!(c is Rigidbody body) || body.destroyed || body.isKinematic) continue;
				body.velocity.y -= Gravity * dt;
				Transform t = body.transform;
				t.position += body.velocity * dt;
				if (t.position.y < 0)
				{
					t.position.y = 0;
					if (body.velocity.y < 0) body.velocity.y = 0;
				}
			}

			touching.RemoveWhere(p => !p.Item1 || !p.Item2);
			List<Collider> colliders = new List<Collider>();
			foreach (Component c in Engine.components)
				if (c is Collider col && !col.destroyed) colliders.Add(col);
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a || !b || a.gameObject == b.gameObject) continue;
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
					bool now = a.Overlaps(b);
					if (!now) { touching.Remove((a, b)); continue; }
					if (!touching.Add((a, b))) continue;
					TriggerEnter(a.gameObject, b);
					TriggerEnter(b.gameObject, a);
				}
		}

		/// <summary>
		/// Only OnTriggerEnter is sent here; Unity also sends OnTriggerStay and OnTriggerExit.
		/// </summary>
		static void TriggerEnter(GameObject go, Collider other)
		{
			if (!go) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) Engine.Send(b, "OnTriggerEnter", other);
		}
	}
}
