// Console host: does the engine's part for the scripts in src/ (the levels, the frame loop, the keys
// held) and prints what a screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// Boot already runs one frame, so the title is loaded and awake before the first line is
		// read.
		Levels.Boot();
		// Each input line gives one output line. The loop ends at end of input.
		for(string line; (line = Console.ReadLine()) != null; )
			Console.WriteLine(Run(line));
	}

	// "N [KEY ...]" runs N frames holding the keys; "show NAME" prints a live object.
	public static string Run(string line)
	{
		// Runs of spaces are dropped. An empty line leaves no words and falls through to the usage
		// text.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames;
		if(words.Length == 2 && words[0] == "show")
			return Show(words[1]);
		// Key names must match KeyCode names exactly, so "w" is rejected. N may be 0, which sets
		// the held keys and prints the status without running a frame.
		if(words.Length > 0 && int.TryParse(words[0], out frames) && frames >= 0 && words.Skip(1).All(w => Enum.IsDefined(typeof(KeyCode), w)))
		{
			Play(frames, words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
			return Status();
		}
		return "usage: N [KEY ...] runs N frames holding the keys (KeyCode names); show NAME prints a live object";
	}

	public static void Play(int frames, params KeyCode[] keys)
	{
		// The held set is replaced, so any key not listed counts as released. A listed key reads
		// as pressed down only in the first frame it is newly held.
		Input.held = new HashSet<KeyCode>(keys);
		for(int i = 0; i < frames; i++)
			Application.Frame();
	}

	static string Status()
	{
		GameManager game = GameManager.instance;
		// Counts instantiated objects by name, for example " Iceberg(Clone) x2".
		IEnumerable<string> clones = GameObject.FindObjectsOfType(typeof(GameObject)).Select(o => o.name).Where(n => n.EndsWith("(Clone)"))
			.GroupBy(n => n).Select(g => " " + g.Key + " x" + g.Count());
		return string.Format("t {0:0.00} level {1} state {2} score {3:0} life {4:0.#} fuel {5:0.#}{6}", Time.time, Application.loadedLevelName,
			game.State ? game.State.name : "none", Math.Floor(game.score), game.life, game.fuel, string.Concat(clones));
	}

	static string Show(string name)
	{
		// Returns the first live object with that exact name. Prefabs are never found.
		GameObject g = GameObject.Find(name);
		if(!g)
			return "no live object named " + name;
		Transform t = g.transform;
		// These are world angles. Signed maps them to -180..180.
		Vector3 angles = t.rotation.eulerAngles;
		string s = string.Format("{0} at ({1:0.00}, {2:0.00}, {3:0.00}) angles ({4:0.#}, {5:0.#}, {6:0.#}) scale ({7:0.##}, {8:0.##}, {9:0.##})", name,
			t.position.x, t.position.y, t.position.z, Signed(angles.x), Signed(angles.y), Signed(angles.z), t.localScale.x, t.localScale.y, t.localScale.z);
		TextMesh text = g.GetComponent<TextMesh>();
		if(text)
			s += " text \"" + text.text + "\"";
		if(g.renderer)
			s += string.Format(" renderer {0} alpha {1:0.##}", g.renderer.enabled ? "on" : "off", g.renderer.sharedMaterial.color.a);
		if(g.animation && g.animation.isPlaying)
			s += " animation " + g.animation.playing.name;
		AudioSource audio = g.GetComponent<AudioSource>();
		if(audio && audio.isPlaying)
			s += " sound " + audio.clip.name;
		if(g.particleSystem)
			s += string.Format(" particles {0}{1}", g.particleSystem.particleCount, g.particleSystem.enableEmission ? " emitting" : "");
		Player player = g.GetComponent<Player>();
		if(player)
			s += " seat " + (player.chair ? player.chair.name : "none");
		return s;
	}

	static float Signed(float angle)
	{
		// For example, 270 becomes -90. Angles up to 180 stay unchanged.
		return angle > 180 ? angle - 360 : angle;
	}
}
