// Stand-in for the Unity engine (see README.md): rigid bodies moved by a plain physics step, with
// no collision detection. Contacts are the host's to deliver.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		Vector3 force, torque;

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float drag;
		public RigidbodyConstraints constraints;

		/// <summary>The mass is 1, so each step changes the velocity by force x 0.02.</summary>
		public void AddForce(Vector3 f) { force += f; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddTorque(Vector3 t) { torque += t; }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }

		/// <summary>One physics step for every live body: forces, gravity and drag change the
		/// velocity, then the body moves by it. Kinematic bodies drop their forces.</summary>
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (var b in Engine.Live<Rigidbody>())
			{
				if (!b.isKinematic)
				{
					b.velocity += b.force * dt + (b.useGravity ? Physics.gravity * dt : Vector3.zero);
					b.velocity *= Math.Max(0f, 1f - b.drag * dt);
					b.angularVelocity += b.torque * dt;
					if ((b.constraints & RigidbodyConstraints.FreezePositionZ) != 0)
						b.velocity.z = 0;
					b.transform.position += b.velocity * dt;
					float turn = b.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
					if (turn > 0)
						b.transform.rotation = Quaternion.AngleAxis(turn, b.angularVelocity) * b.transform.rotation;
				}
				b.force = Vector3.zero;
				b.torque = Vector3.zero;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;

		public ContactPoint(Vector3 point, Vector3 normal)
		{
			this.point = point;
			this.normal = normal;
		}
	}

	public class Collision
	{
		public Collision(Collider other, ContactPoint[] contacts)
		{
			collider = other;
			this.contacts = contacts;
		}

		public Collider collider { get; private set; }
		public ContactPoint[] contacts { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Vector3 normal;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>There are no colliders to hit: the ray finds nothing.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit();
			return false;
		}
	}
}
