// Plain stand-in of Unity's physics: rigidbodies moved by gravity, drag and forces, and a ground
// plane at y = 0 that reflects a fall by the collider material's bounciness, slows a sliding body
// by its friction and sends OnCollisionEnter/Stay/Exit. Not Unity's code; no other shapes collide.
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class PhysicMaterial : Object
	{
		public float bounciness;
		public float dynamicFriction = 0.6f;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;

		internal virtual float Extent { get { return 0f; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float Extent { get { return radius; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;

		internal override float Extent { get { return radius; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public class Rigidbody : Component
	{
		public static readonly Vector3 gravity = new Vector3 (0, -9.81f, 0);
		private static readonly Collider ground = new Collider ();

		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		private Vector3 force;
		private bool touching;

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce (Vector3 force)
		{
			this.force = this.force + force;
		}

		public void MovePosition (Vector3 position)
		{
			this.position = position;
		}

		/// <summary>One fixed step of dt seconds for every active rigidbody of the scene.</summary>
		internal static void Step (float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody> ();
			foreach (GameObject go in GameObject.scene)
				if (go.activeInHierarchy && go.GetComponent<Rigidbody> () != null)
					bodies.Add (go.GetComponent<Rigidbody> ());
			foreach (Rigidbody body in bodies)
				body.Simulate (dt);
		}

		private void Simulate (float dt)
		{
			if (isKinematic) {
				force = Vector3.zero;
				return;
			}
			Vector3 start = position;
			Vector3 v = velocity + force * (dt / mass);
			if (useGravity)
				v = v + gravity * dt;
			force = Vector3.zero;
			v = v * Mathf.Max (0f, 1f - drag * dt);
			Vector3 p = position + v * dt;

			Collider shape = null;
			foreach (Component c in gameObject.components) {
				Collider col = c as Collider;
				if (col != null && col.enabled && !col.isTrigger) {
					shape = col;
					break;
				}
			}
			float extent = shape == null ? 0f : shape.Extent;
			// The plane is met from above only; a body already under it goes on falling.
			bool touchingNow = shape != null && start.y - extent >= -0.01f && p.y - extent <= 0.01f;
			if (touchingNow && p.y - extent < 0f && v.y < 0f) {
				float bounce = shape.sharedMaterial == null ? 0f : shape.sharedMaterial.bounciness;
				p.y = extent;
				v.y = -v.y * bounce;
			}
			if (touchingNow) {
				float friction = shape.sharedMaterial == null ? 0.6f : shape.sharedMaterial.dynamicFriction;
				Vector3 flat = new Vector3 (v.x, 0f, v.z);
				float speed = flat.magnitude;
				float slowed = Mathf.Max (0f, speed - friction * -gravity.y * dt);
				if (speed > 0f) {
					v.x = v.x * slowed / speed;
					v.z = v.z * slowed / speed;
				}
			}
			velocity = v;
			position = p;

			if (touchingNow || touching) {
				Collision hit = new Collision ();
				hit.collider = ground;
				ContactPoint contact = new ContactPoint ();
				contact.point = new Vector3 (p.x, 0f, p.z);
				contact.normal = Vector3.up;
				// As in Unity, a collision that ends carries no contact points.
				hit.contacts = touchingNow ? new ContactPoint[] { contact } : new ContactPoint[0];
				string message = !touching ? "OnCollisionEnter" : (touchingNow ? "OnCollisionStay" : "OnCollisionExit");
				touching = touchingNow;
				gameObject.SendMessage (message, hit);
			}
		}
	}
}
