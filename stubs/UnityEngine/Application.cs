// Stand-in for the Unity engine: levels, the frame loop, time and keys.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = 60;
		public static string loadedLevelName;
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>(); // stand-in: the host builds each level's objects
		internal static List<GameObject> destroyed = new List<GameObject>();
		static string nextLevel;

		public static bool isLoadingLevel { get { return nextLevel != null; } }

		// Takes effect at the frame's end.
		public static void LoadLevel(string name)
		{
			if(!levels.ContainsKey(name))
				throw new ArgumentException("No level named " + name);
			nextLevel = name;
		}

		// Stand-in: runs one frame of every live, enabled script.
		public static void Frame()
		{
			Time.time += Time.deltaTime;
			Input.Advance();
			List<MonoBehaviour> scripts = GameObject.Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach(MonoBehaviour s in scripts.Where(s => s.enabled && !s.started))
			{
				s.started = true;
				s.Call("Start");
			}
			// This stub runs FixedUpdate exactly once per frame, just before Update. In Unity,
			// FixedUpdate runs on its own fixed timestep and may run zero or several times in a
			// frame.
			foreach(string method in new[] { "FixedUpdate", "Update" })
				foreach(MonoBehaviour s in scripts.Where(s => s.enabled))
					s.Call(method);
			if(nextLevel != null)
			{
				foreach(GameObject g in GameObject.Live().Where(g => !g.Root().kept))
					g.destroyed = true;
				loadedLevelName = nextLevel;
				nextLevel = null;
				levels[loadedLevelName]();
				foreach(GameObject g in GameObject.Live())
					g.Awaken();
			}
			foreach(GameObject g in destroyed.SelectMany(d => GameObject.Under(d.transform)))
				g.destroyed = true;
			destroyed.Clear();
			GameObject.all.RemoveAll(g => g.destroyed);
		}
	}

	public static class Time
	{
		public static float time;

		/// <summary>
		/// Always 1/targetFrameRate here. Unity measures deltaTime from the real frame time.
		/// </summary>
		public static float deltaTime { get { return 1f / Application.targetFrameRate; } }
	}

	public enum KeyCode
	{
		W, S, A, D, E, Space, UpArrow, DownArrow, LeftArrow, RightArrow, RightShift, RightControl, Return, KeypadEnter
	}

	public static class Input
	{
		public static HashSet<KeyCode> held = new HashSet<KeyCode>(); // stand-in: the host sets the keys held
		static HashSet<KeyCode> before = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		internal static void Advance()
		{
			down = new HashSet<KeyCode>(held.Except(before));
			up = new HashSet<KeyCode>(before.Except(held));
			before = new HashSet<KeyCode>(held);
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}
	}
}
