// Stand-in for the Unity engine (not Unity): values, physics, time, input and logging that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : this; } }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			return d.magnitude <= maxDistanceDelta ? target : current + d.normalized * maxDistanceDelta;
		}

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Yaw about the up axis, then pitch, with no roll.
		public static Quaternion LookRotation(Vector3 forward)
		{
			double yaw = Math.Atan2(forward.x, forward.z) / 2, pitch = Math.Atan2(-forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z)) / 2;
			return new Quaternion((float)(Math.Cos(yaw) * Math.Sin(pitch)), (float)(Math.Sin(yaw) * Math.Cos(pitch)),
				(float)(-Math.Sin(yaw) * Math.Sin(pitch)), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public static class Physics
	{
		// The nearest sphere of an active object on a layer in the mask, within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (SphereCollider s in Object.FindObjectsOfType<SphereCollider>())
			{
				if ((layerMask & (1 << s.gameObject.layer)) == 0) continue;
				Vector3 l = s.transform.position - ray.origin;
				float along = Vector3.Dot(l, ray.direction), off = l.sqrMagnitude - along * along, r2 = s.radius * s.radius;
				if (off > r2) continue;
				float half = (float)Math.Sqrt(r2 - off), t = along - half < 0 ? along + half : along - half;
				if (t < 0 || t > maxDistance || t >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { collider = s, point = ray.origin + ray.direction * t, distance = t };
			}
			return hitInfo.collider != null;
		}
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();
		public static float value { get { return (float)source.NextDouble(); } }
	}

	public static class Application
	{
		// The scene is unloaded at the end of the frame, then the level is built again.
		public static void LoadLevel(int index) { Host.nextLevel = index; }
	}

	public enum KeyCode { Space, Escape }

	// True for the one frame after the host pressed or released the key or button.
	public static class Input
	{
		internal static HashSet<object> next = new HashSet<object>(), now = new HashSet<object>();
		public static bool GetKeyDown(KeyCode key) { return now.Contains(key); }
		public static bool GetButtonDown(string button) { return now.Contains(button + " down"); }
		public static bool GetButtonUp(string button) { return now.Contains(button + " up"); }
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static CursorLockMode lockState;
	}
}
