/*
 * The start of the game on the stand-in engine: builds the scenes MainMenu and Jogo, loads the
 * menu and runs frames and input from commands read one a line on standard input.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Commands come in through Execute, which may set one input action and then advances the engine by
/// a number of frames. The screen and tap commands both read Engine.DrawList, so they see the GUI
/// calls of the last frame that ran.
/// </summary>
public static class Program {

	/// <summary>
	/// The help command prints these lines as they stand. The command names listed here are the
	/// cases of Execute's switch, so renaming a case means changing its line here too.
	/// </summary>
	static readonly string[] helpLines = {
		"commands:",
		"  wait SECONDS        run frames for that much simulated time",
		"  frames N            run N frames",
		"  screen              print the last frame's GUI calls and where the ball and trash are",
		"  click X Y           click the screen point (top-left origin), then run a frame",
		"  tap NAME [N]        click the centre of the Nth (default 1st) button whose text (as screen shows it) or style is NAME",
		"  key K               press key K (KeyCode name, e.g. Escape, Keypad4) for one frame",
		"  hold K              hold key K down until released",
		"  release K           release a held key",
		"  touch X Y           start a touch at the point (held until untouch)",
		"  untouch             end the touch",
		"  answer rated|remind|declined   answer the rate-the-app dialog",
		"  background          send the game to the background (OnApplicationPause true)",
		"  foreground          bring it back (OnApplicationPause false)",
		"  quit                save and leave",
		"  help                this list",
		"settings (environment variables):",
		"  GK_SCREEN           screen size, default 1280x720",
		"  GK_SEED             random seed (int), default from the clock",
		"  GK_FRAME            seconds per frame, default 1/30",
		"  GK_PREFS            PlayerPrefs file, default $HOME/.goalkeeper/playerprefs.txt",
		"  GK_ICLOUD           iCloud key-value file, default $HOME/.goalkeeper/icloud.txt",
		"  GK_SCORE_SERVER     score server address, default http://127.0.0.1:8085"
	};

	/// <summary>
	/// The loop ends at end of input, or when Execute returns false (after quit, or after a frame
	/// that set QuitRequested). Either way, PlayerPrefs.Save runs once after it.
	/// </summary>
	static void Main() {
		Boot();
		Engine.Print("type help for the commands");
		string line;
		while((line = Console.ReadLine()) != null) {
			if(!Execute(line)) {
				break;
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Both builders are registered before LoadScene names one of them. The Frame afterwards fills
	/// DrawList with the menu's first frame, so the first screen or tap command has something to
	/// read.
	/// </summary>
	public static void Boot() {
		Engine.Reset();
		Engine.RegisterScene("MainMenu", Scenes.BuildMainMenu);
		Engine.RegisterScene("Jogo", Scenes.BuildJogo);
		Engine.LoadScene("MainMenu");
		Engine.Frame();
	}

	/// <summary>Runs one command line; false when the host should stop.</summary>
	public static bool Execute(string line) {
		// A null separator splits on any whitespace, and RemoveEmptyEntries collapses runs of it.
		// A blank line therefore gives no words and returns without running a frame.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) {
			return true;
		}
		// Input commands run one frame so that the input is delivered. Arguments are read before
		// anything runs, so that a bad one changes nothing.
		int frames = 1;
		// wait and frames leave input null, so they only run frames.
		Action input = null;
		try {
			switch(words[0]) {
			case "wait":
				// With a FrameTime of 1/30, "wait 0.5" gives 15 frames. A negative value gives a
				// negative count, so the loop below runs no frame.
				frames = (int)Math.Round(Number(words[1]) / Engine.FrameTime);
				break;
			case "frames":
				// A leading sign is accepted, so "frames -3" runs nothing. A value too large for
				// int throws OverflowException, which is caught below.
				frames = int.Parse(words[1], CultureInfo.InvariantCulture);
				break;
			case "screen":
				// It returns before the frame loop, so printing never advances time.
				PrintScreen();
				return true;
			case "click": {
				float x = Number(words[1]), y = Number(words[2]);
				input = () => Engine.Click(x, y);
				break;
			}
			case "tap":
				// NAME may hold spaces (a button's text, with \n for a line break); a last word that is
				// a number is N.
				Rect button;
				int nth = 1;
				// NumberStyles.None accepts digits only. "tap Start 2" gives N 2 and NAME "Start",
				// while "tap 2" is NAME "2" because N needs at least three words. "tap X 0" never
				// matches, since FindButton's count goes below zero.
				bool counted = words.Length > 2 && int.TryParse(words[words.Length - 1], NumberStyles.None, CultureInfo.InvariantCulture, out nth);
				// Words are rejoined with single spaces, so a text holding double spaces cannot be
				// named.
				string name = string.Join(" ", words, 1, words.Length - (counted ? 2 : 1));
				// The lookup runs now, against the frame already drawn. A miss prints a message
				// and runs no frame.
				if(!FindButton(name, counted ? nth : 1, out button)) {
					Engine.Print("no button " + name);
					return true;
				}
				// For a rect (100, 200, 80, 40), the click lands at (140, 220).
				input = () => Engine.Click(button.x + button.width / 2f, button.y + button.height / 2f);
				break;
			case "key": {
				KeyCode key = Key(words[1]);
				input = () => Engine.PressKey(key);
				break;
			}
			case "hold": {
				KeyCode key = Key(words[1]);
				input = () => Engine.HoldKey(key);
				break;
			}
			case "release": {
				KeyCode key = Key(words[1]);
				input = () => Engine.ReleaseKey(key);
				break;
			}
			case "touch": {
				float x = Number(words[1]), y = Number(words[2]);
				input = () => Engine.Touch(x, y);
				break;
			}
			case "untouch":
				input = Engine.Untouch;
				break;
			case "answer":
				// The word is upper-cased before the case-sensitive Enum.Parse. A word with no
				// matching member throws ArgumentException and is reported as bad arguments.
				AndroidDialogResult answer = (AndroidDialogResult)Enum.Parse(typeof(AndroidDialogResult), words[1].ToUpperInvariant());
				input = () => AndroidRateUsPopUp.Answer(answer);
				break;
			case "background":
				input = () => Engine.ApplicationPause(true);
				break;
			case "foreground":
				input = () => Engine.ApplicationPause(false);
				break;
			case "quit":
				return false;
			case "help":
				foreach(string help in helpLines) {
					Engine.Print(help);
				}
				return true;
			default:
				Engine.Print("unknown command: " + line.Trim());
				return true;
			}
		}
		catch(Exception e) when(e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException) {
			Engine.Print("bad arguments: " + line.Trim());
			return true;
		}
		// The input is applied before the frames so the first frame delivers it.
		if(input != null) {
			input();
		}
		for(int i = 0; i < frames; i++) {
			Engine.Frame();
			// The check comes after every frame, so no frame runs once a quit has been requested.
			if(Engine.QuitRequested) {
				return false;
			}
		}
		return true;
	}

	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static KeyCode Key(string word) {
		return (KeyCode)Enum.Parse(typeof(KeyCode), word);
	}

	// The nth button of the last frame whose text or style name is name.
	static bool FindButton(string name, int nth, out Rect screen) {
		foreach(DrawCall call in Engine.DrawList) {
			// Newlines in a button's text are compared as the two characters \n, the form
			// PrintScreen prints. Because of the && short-circuit, nth only counts down on buttons
			// whose text or style matches.
			if(call.Kind == "button" && ((call.Text ?? "").Replace("\n", "\\n") == name || call.Style == name) && --nth == 0) {
				screen = call.Screen;
				return true;
			}
		}
		screen = new Rect();
		return false;
	}

	static void PrintScreen() {
		foreach(DrawCall call in Engine.DrawList) {
			StringBuilder text = new StringBuilder(call.Kind);
			text.Append(" [").Append(Round(call.Screen.x)).Append(',').Append(Round(call.Screen.y)).Append(',')
				.Append(Round(call.Screen.width)).Append(',').Append(Round(call.Screen.height)).Append("] ");
			if(call.Kind == "texture") {
				text.Append(call.Texture);
			}
			else {
				// Dropping \r and escaping \n keeps each call on one output line. A null text
				// prints as "".
				text.Append('"').Append((call.Text ?? "").Replace("\r", "").Replace("\n", "\\n")).Append("\" ").Append(call.Style);
			}
			// TrimEnd removes the trailing space left when Style is null or empty.
			Engine.Print(text.ToString().TrimEnd());
		}
		// Find returns null in MainMenu, since only BuildJogo creates classic_ball1.
		GameObject ball = GameObject.Find("classic_ball1");
		if(ball != null) {
			PrintObject(ball);
		}
		// BuildJogo gives this tag to its three trash objects.
		foreach(GameObject trash in GameObject.FindGameObjectsWithTag("Lixo")) {
			PrintObject(trash);
		}
	}

	static void PrintObject(GameObject go) {
		Vector3 p = go.transform.position;
		Engine.Print(string.Format(CultureInfo.InvariantCulture, "object {0} ({1:F2}, {2:F2}, {3:F2})", go.name, p.x, p.y, p.z));
	}

	static int Round(float v) {
		// Math.Round rounds halves to even, so 2.5 prints as 2.
		return (int)Math.Round(v);
	}
}
