// The start program: the host's part of the engine. It registers the scene builders, starts the game at MenuScreens
// as the engine starts the first scene, runs the frames and takes typed commands, one a line, printing what changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps one Engine per player of this process. Every engine call runs with Engine.Current set to
/// that engine, so each method that switches to another player sets it back to current before
/// returning.
/// </summary>
public class Host
{
	public const int FramesPerSecond = 60;
	public readonly List<Engine> peers = new List<Engine>();
	public Engine current;
	/// <summary>
	/// How many of each player's log lines have already been printed, so Report prints only the
	/// lines added since.
	/// </summary>
	readonly Dictionary<Engine, int> logSeen = new Dictionary<Engine, int>();
	/// <summary>
	/// The scene each player was last reported in; a player missing here has its scene reported on
	/// the next Report.
	/// </summary>
	readonly Dictionary<Engine, string> sceneSeen = new Dictionary<Engine, string>();
	StringBuilder output = new StringBuilder();
	bool sceneLoaded;

	/// <summary>
	/// Static, so a second Host in the same process does not register the scenes again.
	/// </summary>
	static bool registered;

	public static void RegisterScenes ()
	{
		if (registered) return;
		registered = true;
		Engine.RegisterScene("MenuScreens", MenuScenes.MenuScreens);
		Engine.RegisterScene("OnlineMenuScreens", MenuScenes.OnlineMenuScreens);
		Engine.RegisterScene("SkyScraperLevel", RaceScenes.SkyScraperLevel);
		Engine.RegisterScene("Graveyard", RaceScenes.Graveyard);
		Engine.RegisterScene("Cave", RaceScenes.Cave);
		Engine.RegisterScene("ONLINESkyScraperLevel", RaceScenes.OnlineSkyScraperLevel);
		Engine.RegisterScene("ONLINEGraveyardLevel", RaceScenes.OnlineGraveyardLevel);
		Engine.RegisterScene("ONLINECaveLevel", RaceScenes.OnlineCaveLevel);
		Engine.RegisterScene("Tutorial", RaceScenes.Tutorial);
	}

	public Host (string firstScene = "MenuScreens")
	{
		RegisterScenes();
		Peer(1, firstScene);
	}

	/// <summary>
	/// Once any player has quit, Frames stops running frames and Main stops reading commands.
	/// </summary>
	public bool Quit { get { return peers.Any(p => p.quit); } }

	// Switches to player n of this process, starting it at the first scene when it is new; a player started by a
	// command runs its first frame too (the first player's is the start's own first frame).
	public void Peer (int n, string firstScene = "MenuScreens")
	{
		// Creates every missing player up to n, so "peer 3" with one player also starts player 2.
		// During the constructor current is still null, so the first player's first frame is left
		// to the start's own "frames 1".
		while (peers.Count < n) {
			Engine e = new Engine();
			peers.Add(e);
			logSeen[e] = 0;
			e.LoadLevel(firstScene);
			if (current != null) FirstFrame(e);
		}
		// An n below 1 throws here, because the index is out of range.
		current = peers[n - 1];
		Engine.Current = current;
	}

	// As Unity draws a new scene's first frame straight after the load, runs it for that player alone.
	void FirstFrame (Engine e)
	{
		Engine.Current = e;
		// OR-ing keeps a load already flagged by an earlier frame in the same command.
		sceneLoaded |= e.Frame();
		Engine.Current = current;
	}

	// Runs n frames of every player, each in turn; sceneLoaded tells whether the last of them loaded a scene.
	public void Frames (int n)
	{
		for (int i = 0; i < n && !Quit; i++) {
			// Reset at each round, so after the loop the flag tells only about the last round.
			sceneLoaded = false;
			foreach (Engine e in peers) {
				Engine.Current = e;
				sceneLoaded |= e.Frame();
			}
		}
		Engine.Current = current;
	}

	public void Wait (float seconds)
	{
		// Rounds to the nearest frame count: 0.5 s gives 30.5, which floors to 30 frames; 0.008 s
		// gives 0.98, which floors to 0 frames, so nothing runs.
		Frames(Mathf.FloorToInt(seconds * FramesPerSecond + 0.5f));
	}

	void Say (string line)
	{
		output.AppendLine(line);
	}

	// Runs one command and gives back what it printed.
	public string Do (string line)
	{
		output = new StringBuilder();
		sceneLoaded = false;
		// Splits the line into the command word and the rest; extra spaces between them are
		// dropped.
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with "#" print nothing, not even the report.
		if (words.Length == 0 || words[0].StartsWith("#")) return "";
		string arg = words.Length > 1 ? words[1].Trim() : "";
		Engine.Current = current;
		switch (words[0]) {
		case "click": Mouse(arg, true); break;
		case "hover": Mouse(arg, false); break;
		case "press": Press(arg); break;
		case "type": TypeText(arg); break;
		case "hold": Hold(arg); break;
		case "release": Input.Set(arg, 0f); Frames(1); break;
		// The input stays on for exactly one frame and is cleared without running another frame,
		// so the release is only seen by the next command's frames.
		case "tap": Input.Set(arg, 1f); Frames(1); Engine.Current = current; Input.Set(arg, 0f); break;
		case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
		case "frames": Frames(int.Parse(arg)); break;
		case "screen": PrintScreen(); break;
		case "show": Show(arg); break;
		// The first frame runs only when the level name already reads arg once LoadLevel returns.
		case "load": current.LoadLevel(arg); if (current.LevelName == arg) FirstFrame(current); break;
		case "seed": UnityEngine.Random.InitState(int.Parse(arg)); break;
		case "peer": Peer(int.Parse(arg)); Say("player " + arg); break;
		case "quit": current.quit = true; break;
		default: Say("unknown command: " + words[0]); break;
		}
		// As Unity draws a new scene's first frame straight after the load, a command whose frames load one runs it.
		if (sceneLoaded) Frames(1);
		Report();
		return output.ToString();
	}

	void Report ()
	{
		for (int i = 0; i < peers.Count; i++) {
			Engine e = peers[i];
			string who = peers.Count > 1 ? "[player " + (i + 1) + "] " : "";
			string seen;
			if (!sceneSeen.TryGetValue(e, out seen) || seen != e.LevelName) {
				sceneSeen[e] = e.LevelName;
				Say(who + "scene loaded: " + e.LevelName);
			}
			// Prints only the log lines added since the last report, each prefixed with the player
			// when there are several.
			for (int k = logSeen[e]; k < e.log.Count; k++) Say(who + "log: " + e.log[k]);
			logSeen[e] = e.log.Count;
			// This is printed at every report for as long as the player's quit flag stays set.
			if (e.quit) Say(who + "the game quit");
		}
	}

	/// <summary>
	/// Returns the first enabled camera that has target in front of it (z &gt; 0) and inside the
	/// screen. Failing that, it returns the first enabled camera, or null when no camera is
	/// enabled.
	/// </summary>
	Camera ViewCamera (Vector3 target)
	{
		Camera best = null;
		foreach (Camera cam in current.ActiveComponents(typeof(Camera)).Cast<Camera>())
			if (cam.enabled) {
				Vector3 p = cam.WorldToScreenPoint(target);
				if (p.z > 0 && p.x >= 0 && p.y >= 0 && p.x <= current.screenWidth && p.y <= current.screenHeight) return cam;
				if (best == null) best = cam;
			}
		return best;
	}

	void Mouse (string name, bool click)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { Say("no object named " + name); return; }
		Camera cam = ViewCamera(go.transform.position);
		if (cam == null) { Say("no camera is on"); return; }
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		// Checked again because the camera may be only the fallback, which does not see the
		// object.
		if (p.z <= 0 || p.x < 0 || p.y < 0 || p.x > current.screenWidth || p.y > current.screenHeight) { Say(name + " is not on the screen"); return; }
		Input.SetMouse(new Vector3(p.x, p.y, 0f), click);
		Frames(1);
	}

	/// <summary>
	/// A button matches on its own text, on its texture's name, or on a non-button control with
	/// that text drawn over exactly the same rect. The click lands at the centre of the first
	/// match.
	/// </summary>
	void Press (string text)
	{
		GuiRecord target = null;
		foreach (GuiRecord b in current.gui.Where(r => r.kind == "Button"))
			if (b.text == text || (b.texture != null && b.texture.name == text) || current.gui.Any(l => l.kind != "Button" && l.text == text && l.rect.Equals(b.rect))) { target = b; break; }
		if (target == null) { Say("no control " + text + " on the screen"); return; }
		current.guiClick = new Vector3(target.rect.x + target.rect.width / 2, target.rect.y + target.rect.height / 2, 0f);
		Frames(2);
	}

	/// <summary>
	/// The first word names the control to focus for one frame, and the rest is typed on the next
	/// frame: "type Name Bob Smith" focuses "Name", then types "Bob Smith".
	/// </summary>
	void TypeText (string arg)
	{
		string[] parts = arg.Split(new[] { ' ' }, 2);
		current.guiFocus = parts[0];
		Frames(1);
		current.guiTyped = parts.Length > 1 ? parts[1] : "";
		Frames(1);
	}

	void Hold (string arg)
	{
		string[] parts = arg.Split(' ');
		float value = 1f;
		// A trailing number is the value: "hold Horizontal -1" sets "Horizontal" to -1, and "hold
		// Fire" sets 1. A failed TryParse leaves value at 0, so the else branch puts it back to 1.
		if (parts.Length > 1 && float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			arg = string.Join(" ", parts.Take(parts.Length - 1));
		else value = 1f;
		Input.Set(arg, value);
		Frames(1);
	}

	static string V (Vector3 v)
	{
		// Gives at most two decimals: (1.5, 0, -2.25).
		return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
	}

	void PrintScreen ()
	{
		Say("scene: " + current.LevelName);
		foreach (Camera cam in current.ActiveComponents(typeof(Camera)).Cast<Camera>())
			if (cam.enabled) Say("camera: " + cam.name);
		foreach (GuiRecord r in current.gui)
			Say(string.Format(CultureInfo.InvariantCulture, "gui {0} [{1:0},{2:0} {3:0}x{4:0}] {5}", r.kind, r.rect.x, r.rect.y, r.rect.width, r.rect.height, (r.text ?? "").Replace("\n", "\\n") + (r.kind == "Button" && r.texture != null ? "[" + r.texture.name + "]" : "")));
		List<string> huds = current.ActiveComponents(typeof(GUITexture)).Cast<GUITexture>().Where(g => g.enabled).Select(g => g.name).ToList();
		if (huds.Count > 0) Say("hud: " + string.Join(" ", huds));
		List<string> sounds = current.ActiveComponents(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.isPlaying).Select(a => a.name + (a.clip != null ? ":" + a.clip.name : "")).ToList();
		if (sounds.Count > 0) Say("sounds: " + string.Join(" ", sounds));
	}

	void Show (string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { Say("no object named " + name); return; }
		Say(name + " at " + V(go.transform.position) + " rotation " + V(go.transform.rotation.eulerAngles) + " tag " + go.tag + " active " + go.active);
		// Lists only the object's own components, leaving out its Transform.
		foreach (Component c in go.GetComponentsInChildren<Component>())
			if (c.gameObject == go && !(c is Transform)) Say("  " + c.GetType().Name + Describe(c));
		// Lists only direct children, with their world positions.
		foreach (Transform child in go.GetComponentsInChildren<Transform>())
			if (child.parent == go.transform) Say("  child " + child.name + " at " + V(child.position));
	}

	static string Describe (Component c)
	{
		if (c is Behaviour && !((Behaviour)c).enabled) return " (disabled)";
		if (c is Rigidbody) return " velocity " + V(((Rigidbody)c).velocity);
		return "";
	}
}

static class Program
{
	static void Main ()
	{
		Host host = new Host();
		// Runs the first player's first frame and prints the first report, including the scene
		// loaded at start.
		Console.Write(host.Do("frames 1"));
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null) {
			// A bare "quit" ends the loop at once, without running the command.
			if (line.Trim() == "quit") { Console.WriteLine("bye"); break; }
			Console.WriteLine("> " + line);
			Console.Write(host.Do(line));
		}
	}
}
