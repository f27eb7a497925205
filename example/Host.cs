/*
 * Drives the game from text commands. Start clears the engine and the game's static fields, sets
 * the system language, builds the scene, loads it and runs one frame. Run splits a command line
 * into words and executes it while console output is copied into a capture, then returns what was
 * written. Commands find active objects by name through Engine.Find and act on their button, event
 * trigger or slider, advance frames, press a key, or print the active panels and texts. Every
 * frame advances by the same fixed step of 1/30 s.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Runs the game: builds and loads the scene, then executes the host's commands.
/// </summary>
public static class Host
{
	/// <summary>
	/// Fixed frame time; wait turns seconds into frames at 30 per second, so "wait 1" runs 30
	/// frames.
	/// </summary>
	const float step = 1 / 30f;

	public const string Usage = "commands: click NAME, press NAME, release NAME, slide NAME VALUE, wait SECONDS, key KEY, show";

	/// <summary>True once the program asked to quit.</summary>
	public static bool Quit { get { return Application.isQuitRequested; } }

	/// <summary>A fresh launch: saved prefs only when keepPrefs.</summary>
	public static void Start(SystemLanguage language = SystemLanguage.English, bool keepPrefs = false)
	{
		// The language is set before Scene.Build and Engine.Load, so LanguageController.Awake,
		// which picks its texts from Application.systemLanguage, sees the chosen one.
		Engine.Reset(keepPrefs);
		ResetStatics();
		Application.systemLanguage = language;
		Scene.Build();
		Engine.Load();
		Engine.Frame(step);
	}

	// A new launch starts the game's static state afresh, as a new process would.
	static void ResetStatics()
	{
		MainController.choose = 1;
		MainController.videoType = Enums.VideoType.None;
		MainController.trainState = Enums.TrainState.None;
		MainController.doorState = Enums.DoorState.None;
		MainController.passedStation = false;
		MainController.trainText = Color.black;
		MainController.countpasstrain = 0;
		MainController.buttonLoaded = false;
		TutorialController.currentTutorB = false;
		ScreenController.showBoxState = Enums.ShowBox.None;
		// A new instance replaces the old one, so nothing bought in a previous launch within the
		// same process carries over.
		Buyer.buyedPrefs = new Train.BuyedPrefs();
		Buyer.buyedNum = 0;
		Buyer.addMoney = 0;
	}

	/// <summary>Executes one command line and returns what it printed (log lines included).</summary>
	public static string Run(string command)
	{
		// The finally block restores the saved writer even when Execute throws, which Program
		// catches and prints. During the command, Tee keeps output reaching the real console.
		TextWriter console = Console.Out;
		StringWriter captured = new StringWriter();
		Console.SetOut(new Tee(console, captured));
		try
		{
			// Blank runs are dropped: "  slide   speed_slider 90 " gives ["slide", "speed_slider",
			// "90"]. An empty line gives no words, and Execute returns at once.
			Execute(command.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
		}
		finally
		{
			Console.SetOut(console);
		}
		return captured.ToString();
	}

	static void Execute(string[] words)
	{
		if (words.Length == 0)
			return;
		// The second word, or "" when there is none. For wait it holds the seconds.
		string name = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
		case "click":
			GameObject control = Engine.Find(name);
			if (control == null)
				Console.WriteLine("no active control " + name);
			else if (!Engine.Click(control))
				Console.WriteLine("not clickable: " + name);
			return;
		case "press":
		case "release":
			EventTrigger trigger = Find<EventTrigger>(name);
			if (trigger != null)
				(words[0] == "press" ? trigger.onPointerDown : trigger.onPointerUp).Invoke();
			return;
		case "slide":
			float value;
			Slider slider = Find<Slider>(name);
			if (slider == null)
				return;
			// Parsing uses the invariant culture, so "90.5" parses on any locale. A missing or bad
			// value prints Usage, but only after the slider has been found.
			if (words.Length < 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				Console.WriteLine(Usage);
				return;
			}
			slider.value = value;
			// After the value is set, onDrag fires as a real drag would, so the cabin sliders
			// reach MainController.moveSlider.
			trigger = slider.GetComponent<EventTrigger>();
			if (trigger != null)
				trigger.onDrag.Invoke();
			return;
		case "wait":
			float seconds;
			if (!float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			{
				Console.WriteLine(Usage);
				return;
			}
			// Seconds are rounded to whole frames with Math.Round, which rounds halves to even:
			// 0.05 s gives 1.5 and rounds to 2 frames, while 0.01 s gives 0 frames. Negative
			// seconds run no frames, and the loop stops early once a quit is requested.
			int frames = (int)Math.Round(seconds * 30);
			for (int i = 0; i < frames && !Quit; i++)
				Engine.Frame(step);
			return;
		case "key":
			KeyCode key;
			if (!Enum.TryParse(name, out key))
			{
				Console.WriteLine("unknown key " + name);
				return;
			}
			Engine.PressKey(key);
			Engine.Frame(step);
			return;
		case "show":
			Show();
			return;
		}
		// Only an unknown first word gets here, since every known command returns earlier.
		Console.WriteLine(Usage);
	}

	// The named active object's component, or a line saying why not
	static T Find<T>(string name) where T : Component
	{
		GameObject go = Engine.Find(name);
		// A missing object and an object without the component both print the same line.
		T component = go == null ? null : go.GetComponent<T>();
		if (component == null)
			Console.WriteLine("no active control " + name);
		return component;
	}

	// The active panels, then every active text in hierarchy order
	static void Show()
	{
		// This relies on the object named "controller" that Scene.Build creates. tutorialMenu lies
		// under gameMenu, so it is listed only while gameMenu is active too.
		ScreenController sc = Engine.Find("controller").GetComponent<ScreenController>();
		GameObject[] panels = { sc.startScreen, sc.chooseMenu, sc.gameScreen, sc.gameMenu, sc.prefsMenu, sc.shopMenu,
			sc.missionMenu, sc.missionNext, sc.missionComplete, sc.tutorialMenu, sc.boxMenu };
		StringBuilder line = new StringBuilder("screens:");
		foreach (GameObject panel in panels)
			if (panel.activeInHierarchy)
				line.Append(' ').Append(panel.name);
		Console.WriteLine(line);
		foreach (GameObject root in Engine.Roots())
			foreach (Text text in root.GetComponentsInChildren<Text>())
				Console.WriteLine(text.gameObject.name + ": " + text.text);
	}

	// Writes to the console and to the capture
	class Tee : TextWriter
	{
		/// <summary>
		/// a is the real console and b is the capture.
		/// </summary>
		TextWriter a, b;

		public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }

		public override Encoding Encoding { get { return a.Encoding; } }

		/// <summary>
		/// Only these two Write overloads are overridden; TextWriter's other Write and WriteLine
		/// overloads fall back on them, so every write reaches both writers.
		/// </summary>
		public override void Write(char value) { a.Write(value); b.Write(value); }

		public override void Write(string value) { a.Write(value); b.Write(value); }

		public override void Flush() { a.Flush(); }
	}
}
