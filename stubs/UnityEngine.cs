// A plain stand-in for the Unity engine, which can't be had here: the members that src/ calls, and
// Engine and SetParent for the host. One scene; turns about the vertical axis only; no gravity, no
// blocking, no rendering, animation or sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 left => new Vector3 (-1, 0, 0);
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);

		public static Color ColorHSV (float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax) {
			float h = Range (hueMin, hueMax) * 6, s = Range (saturationMin, saturationMax), v = Range (valueMin, valueMax);
			float channel (float n) { float k = (n + h) % 6; return v - v * s * Math.Max (0, Math.Min (Math.Min (k, 4 - k), 1)); }
			return new Color (channel (5), channel (3), channel (1));
		}
	}

	public struct Touch {
		public Vector2 deltaPosition;
	}

	public static class Input {
		public static List<Touch> touches = new ();
		public static Dictionary<string, float> axes = new ();
		public static int touchCount => touches.Count;
		public static Touch GetTouch (int index) => touches[index];
		/// <summary>
		/// An axis that was never set gives 0 here, whereas Unity throws an ArgumentException for
		/// an axis that is not set up.
		/// </summary>
		public static float GetAxis (string axisName) => axes.GetValueOrDefault (axisName);
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new ();
		/// <summary>
		/// Values live only in memory for the process, unlike Unity, which keeps them on disk
		/// between runs.
		/// </summary>
		public static int GetInt (string key, int defaultValue) => ints.GetValueOrDefault (key, defaultValue);
		public static void SetInt (string key, int value) { ints[key] = value; }
	}

	public class Object {
		public static T[] FindObjectsOfType<T> () => Engine.objects.SelectMany (o => o.components).OfType<T> ().ToArray ();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new ();

		public GameObject () {
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		/// <summary>
		/// A tag that matches no object gives null here, whereas Unity throws for a tag that is not
		/// defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.Where (o => o.tag == tag).ToArray ();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Transform : Component {
		Transform parent;
		List<Transform> children = new ();
		Vector3 localPosition;
		float yaw;

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];

		/// <summary>
		/// Keeps the local offset, so the world position shifts by the parent's, whereas Unity's
		/// SetParent keeps the world position by default; the old parent's child list is not
		/// updated.
		/// </summary>
		public void SetParent (Transform newParent) {
			parent = newParent;
			newParent.children.Add (this);
		}

		public void Rotate (float x, float y, float z) { yaw += y; }

		public Vector3 TransformDirection (Vector3 direction) {
			double angle = yaw * Math.PI / 180, cos = Math.Cos (angle), sin = Math.Sin (angle);
			return new Vector3 ((float)(direction.x * cos + direction.z * sin), direction.y, (float)(direction.z * cos - direction.x * sin));
		}

		public void Translate (Vector3 translation) { position += TransformDirection (translation); }

		public void LookAt (Transform target) {
			Vector3 to = target.position - position;
			yaw = (float)(Math.Atan2 (to.x, to.z) * 180 / Math.PI);
		}
	}

	public class Material {
		public Color color;
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class Animator : Component {
		public Dictionary<string, int> integers = new ();
		public void SetInteger (string name, int value) { integers[name] = value; }
	}

	public class Collider : Component {}

	public class ControllerColliderHit {
		public Collider collider;
		public GameObject gameObject;
		public Vector3 moveDirection;
	}

	// Radius 0.5, on the ground plane.
	public class CharacterController : Collider {
		/// <summary>
		/// There is no gravity and no blocking: the move always happens, and each overlap closer
		/// than 1 only sends OnControllerColliderHit, whereas Unity applies gravity, stops at
		/// colliders and returns a flag.
		/// </summary>
		public void SimpleMove (Vector3 speed) {
			speed.y = 0;
			transform.position += speed * Time.deltaTime;
			foreach (CharacterController other in FindObjectsOfType<CharacterController> ()) {
				if (other != this && (other.transform.position - transform.position).magnitude < 1) {
					ControllerColliderHit hit = new ControllerColliderHit { collider = other, gameObject = other.gameObject, moveDirection = speed * (1 / speed.magnitude) };
					foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour> ()) {
						Engine.Call (script, "OnControllerColliderHit", hit);
					}
				}
			}
		}
	}

	public static class Physics {
		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask) =>
			Object.FindObjectsOfType<Collider> ().Where (c => (layerMask & 1 << c.gameObject.layer) != 0 && (c.transform.position - position).magnitude <= radius).ToArray ();
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke (string methodName, float time) {
			Engine.invokes.Add ((this, methodName, Time.time + time));
		}
	}

	public static class Engine {
		public static List<GameObject> objects = new ();
		internal static List<(MonoBehaviour script, string method, float time)> invokes = new ();

		public static void NewScene () {
			objects.Clear ();
			invokes.Clear ();
			Time.time = 0;
			Input.touches.Clear ();
			Input.axes.Clear ();
		}

		// Start once on each new script, then Update and LateUpdate on all, then the Invokes due.
		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour> ();
			foreach (MonoBehaviour script in scripts.Where (s => !s.started)) {
				script.started = true;
				Call (script, "Start");
			}
			foreach (string message in new[] { "Update", "LateUpdate" }) {
				foreach (MonoBehaviour script in scripts) {
					Call (script, message);
				}
			}
			var due = invokes.Where (i => i.time <= Time.time).ToArray ();
			invokes.RemoveAll (i => i.time <= Time.time);
			foreach (var invoke in due) {
				Call (invoke.script, invoke.method);
			}
		}

		internal static void Call (MonoBehaviour script, string method, params object[] args) {
			script.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke (script, args);
		}
	}
}
