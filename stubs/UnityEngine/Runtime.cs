// Stand-in for the Unity engine's runtime services and small components: Time, Random, Input,
// Screen, Debug, Application, Handheld, GUI, colliders, ParticleSystem, Camera, coroutine types and
// the attributes the scripts carry.
using System;
using System.Collections;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Random
	{
		private static System.Random sGenerator = new System.Random();

		public static void InitState(int seed)
		{
			sGenerator = new System.Random(seed);
		}

		// The maximum is excluded.
		public static int Range(int min, int max)
		{
			return max <= min ? min : sGenerator.Next(min, max);
		}

		/// <summary>
		/// This can return min but never max, while Unity's float Range includes both ends.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)sGenerator.NextDouble() * (max - min);
		}
	}

	public static class Input
	{
		private static bool sPressed;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && sPressed;
		}

		internal static void Press(Vector3 at)
		{
			sPressed = true;
			mousePosition = at;
		}

		internal static void Release()
		{
			sPressed = false;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static string persistentDataPath { get; set; } = ".";
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Console.WriteLine("[Handheld] vibrated");
		}
	}

	public static class GUI
	{
		// True when this frame's press lies in the rect; GUI y is counted from the top.
		public static bool Button(Rect position, string text)
		{
			// True on the frame of the press, whereas Unity's GUI.Button reports a click when the
			// mouse is released over it.
			Vector3 mouse = Input.mousePosition;
			return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
		}
	}

	public class Collider : Behaviour
	{
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public class ParticleSystem : Component
	{
		public void Stop()
		{
		}
	}

	public class Camera : Behaviour
	{
	}

	public class WaitForSeconds
	{
		internal readonly float mSeconds;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal string mName;
		internal int mFrame;
		internal double mResumeAt;
		internal bool mDone;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
