// The host's part: runs 60 frames a second of game time and reads the player's input as typed
// lines on standard input (the commands are listed in the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using MelteRio;

public static class Host {
	/// <summary>
	/// The input field that the last scene click landed on, or null when that click hit anything
	/// else; "type" writes into it, and Start clears it so a field from an earlier scene is never
	/// reused.
	/// </summary>
	static InputField focused;

	public static void Main(string[] args) {
		// The first argument, when given, names the scene to load; otherwise the main scene is
		// built.
		Start(args.Length > 0 ? args[0] : Scenes.Main);
		string line;
		// Each line is one command, and reading stops at end of input or as soon as a frame has
		// set Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			Run(line);
		}
	}

	public static void Start(string scene) {
		focused = null;
		// Register fills Engine.scenes with the scene names, so it runs before LoadScene is handed
		// a name.
		Scenes.Register();
		Engine.LoadScene(scene);
		// One frame runs right after loading, so the scene has had a first frame before any
		// command is read.
		Engine.Frame();
	}

	static void frames(int count) {
		// Stops early when a frame sets Engine.quit, so "wait 10" ends as soon as the game quits.
		for (int i = 0; i < count && !Engine.quit; i++) {
			Engine.Frame();
		}
	}

	/// <summary>A name and, when the last word is a number, which one of that name (from 1).</summary>
	static (string, int) nameAndIndex(string[] words) {
		int n;
		// Only a last word after at least one name word counts as the number: "click Restart 2"
		// gives ("Restart", 2), while "click 5" gives ("5", 1), so a name made only of digits
		// still works.
		if (words.Length > 2 && int.TryParse(words[words.Length - 1], out n)) {
			return (string.Join(" ", words.Skip(1).Take(words.Length - 2)), n);
		}
		return (string.Join(" ", words.Skip(1)), 1);
	}

	/// <summary>
	/// Copies made from a prefab carry the "(Clone)" suffix, so both forms of the name match.
	/// </summary>
	static bool named(Object o, string name) => o.name == name || o.name == name + "(Clone)";
	/// <summary>
	/// Compares a world position with the screen size in pixels, which fits because the scenes
	/// place UI in screen pixels from the bottom left.
	/// </summary>
	static bool onScreen(Transform t) => t.position.x >= 0 && t.position.x <= Screen.width && t.position.y >= 0 && t.position.y <= Screen.height;
	static IEnumerable<T> all<T>() where T : Object => Object.FindObjectsOfType(typeof(T)).Cast<T>();

	public static void Run(string line) {
		// Empty entries are dropped, so doubled spaces never shift the words that follow.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		try {
			(string name, int index) = nameAndIndex(words);
			switch (words[0]) {
			case "wait":
				// Seconds become whole frames at 60 a second: "wait 0.5" runs 30 frames and "wait
				// 1.26" rounds 75.6 up to 76. It returns at once, so no extra frame runs and the
				// mouse buttons are not cleared.
				frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60));
				return;
			case "show":
				// Returns without a frame, so looking at the screen never moves game time on.
				show();
				return;
			case "click":
				click(name, index);
				break;
			case "type":
				// Drops the five characters of "type " from the untrimmed line, so inner and
				// trailing spaces are kept: "type a  b " gives "a  b ".
				string text = new string(line.TrimStart().Skip(5).ToArray());
				// A focused scene field gets the text and its wired handler is sent the same
				// string; with no focused field the text goes to GUI.typed instead.
				if (focused) {
					focused.text = text;
					Click c = focused.GetComponent<Click>();
					c.target.SendMessage(c.method, text);
				} else {
					GUI.typed = text;
				}
				break;
			case "press":
			case "release":
				GameMenu game = all<GameMenu>().FirstOrDefault();
				// With no GameMenu found, nothing is sent, but the frame below still runs.
				game?.SendMessage(words[0] == "press" ? "TouchDown" : "TouchUp");
				break;
			case "tilt":
				Input.acceleration = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0, 0);
				break;
			case "axis":
				// The axis name may hold spaces and the value is the last word: "axis Mouse X 0.5"
				// sets "Mouse X" to 0.5.
				Input.axes[string.Join(" ", words.Skip(1).SkipLast(1))] = float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture);
				break;
			case "key":
				// Parsed without regard to case, so "key space" and "key Space" both name
				// KeyCode.Space.
				Input.keysDown.Add(Enum.Parse<KeyCode>(words[1], true));
				break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
				// Button 1 only for a fourth word "right", else button 0; both are cleared after
				// the next frame.
				Input.mouseButtons[words.Length > 3 && words[3] == "right" ? 1 : 0] = true;
				break;
			case "hit":
			case "leave":
				touch(name, index, words[0] == "hit");
				break;
			default:
				// Unknown commands print the list and return without running a frame.
				Console.WriteLine("commands: wait S, click NAME [N], type TEXT, press, release, tilt X, axis NAME X, key NAME, mouse X Y [right], hit NAME [N], leave NAME [N], show");
				return;
			}
		} catch (Exception e) {
			// A bad number or a missing word throws, is logged, and falls through to the frame
			// below like a command that worked.
			Debug.LogException(e);
		}
		// Each command that gets here runs exactly one frame so the game sees it, and the mouse
		// buttons are then released, so a click lasts a single frame.
		frames(1);
		Array.Clear(Input.mouseButtons);
	}

	/// <summary>A button, switch or input field on screen as the scene wires it, else a control the GUI drew.</summary>
	static void click(string name, int index) {
		// Takes the index-th Click by find order among those with the name that are on screen and
		// interactable; an object with no Selectable counts as interactable.
		Click c = all<Click>().Where(k => named(k, name) && onScreen(k.transform) && (k.GetComponent<Selectable>()?.interactable ?? true)).ElementAtOrDefault(index - 1);
		if (c) {
			Toggle toggle = c.GetComponent<Toggle>();
			// Reset on every scene click, so clicking a button or switch drops the focus that an
			// earlier field click set.
			focused = c.GetComponent<InputField>();
			// A switch flips and sends its new state; a field only takes the focus and sends
			// nothing; anything else sends its wired number, such as a nav button's page index.
			if (toggle) {
				toggle.isOn = !toggle.isOn;
				c.target.SendMessage(c.method, toggle.isOn);
			} else if (!focused) {
				c.target.SendMessage(c.method, c.number);
			}
			return;
		}
		// Only when no scene control matched: GUI controls are matched on their drawn text, and
		// labels and boxes are left out because they can't be clicked.
		GUI.Control[] controls = GUI.controls.Where(k => k.text == name && k.kind != "Label" && k.kind != "Box").ToArray();
		if (index > controls.Length) {
			Console.WriteLine("nothing to click: " + name);
			return;
		}
		Vector2 p = controls[index - 1].rect.center;
		// GUI rects count y down from the top and mouse positions count it up from the bottom: a
		// centre at y 100 on a 720-pixel screen becomes 620.
		Input.mousePosition = new Vector3(p.x, Screen.height - p.y, 0);
		Input.mouseButtons[0] = true;
	}

	/// <summary>
	/// The player touches or leaves a level object, with the messages physics would send: the
	/// player is put against the side of the object that faces it.
	/// </summary>
	static void touch(string name, int index, bool enter) {
		Player player = GameManager.Instance.currentLevel.player;
		// Any object with the name may be the target, counted in find order; an index past the
		// matches gives null.
		GameObject target = all<Transform>().Select(t => t.gameObject).Where(g => named(g, name)).ElementAtOrDefault(index - 1);
		if (!target || !player) {
			Console.WriteLine("nothing to touch: " + name);
			return;
		}
		Collider other = target.GetComponentInChildren<Collider>();
		Collider own = player.GetComponent<Collider>();
		Vector3 d = player.transform.position - other.transform.position;
		// The normal points from the object to the player along the larger offset: d (2, 0.5)
		// gives (1, 0, 0) and d (0.3, -1) gives (0, -1, 0). Equal offsets go to the y axis, and a
		// zero y picks up.
		Vector3 normal = Math.Abs(d.x) > Math.Abs(d.y) ? new Vector3(Math.Sign(d.x), 0, 0) : new Vector3(0, d.y < 0 ? -1 : 1, 0);
		if (enter) {
			// On enter the player is put one unit from the collider's centre along the normal, one
			// block's width away.
			player.transform.position = other.transform.position + normal;
		}
		string message = (other.isTrigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Exit");
		Vector3 velocity = player.GetComponent<Rigidbody>().velocity;
		// Triggers pass the other collider; solid objects get a Collision whose normal is turned
		// so that each side receives the opposite direction, both with the player's velocity.
		Engine.Send(other.gameObject, message, other.isTrigger ? own : contact(own, -normal, velocity));
		Engine.Send(player.gameObject, message, other.isTrigger ? other : contact(other, normal, velocity));
	}

	static object contact(Collider other, Vector3 normal, Vector3 velocity) {
		// One contact point, at the centre of the collider passed in.
		return new Collision { collider = other, contacts = new[] { new ContactPoint { normal = normal, point = other.transform.position } }, relativeVelocity = velocity };
	}

	/// <summary>Prints the screen: what is on it, row by row from the top, then the level and the builder.</summary>
	static void show() {
		// Each entry holds a row key, an x for ordering within the row, and the text to print.
		List<(float y, float x, string s)> items = new List<(float, float, string)>();
		foreach (Transform root in all<Transform>().Where(t => t.parent == null)) {
			visible(root, items);
		}
		// Higher keys come first because UI y grows upward, so the top row prints first.
		foreach (IGrouping<float, (float y, float x, string s)> row in items.GroupBy(i => i.y).OrderByDescending(g => g.Key)) {
			Console.WriteLine(string.Join("  ", row.OrderBy(i => i.x).Select(i => i.s)));
		}
		// Text meshes at alpha 0.01 or below are left out, which hides tutorials that have not
		// faded in.
		foreach (TextMesh m in all<TextMesh>().Where(m => m.color.a > 0.01f)) {
			Console.WriteLine(string.Format("{0}: \"{1}\" (alpha {2:0.00})", m.name.Replace("(Clone)", ""), m.text, m.color.a));
		}
		Player player = GameManager.Instance.currentLevel.player;
		// Player and camera lines print only while a GameMenu exists and the level has a player.
		if (player && all<GameMenu>().Any()) {
			Console.WriteLine("Player at {0}, velocity {1}, gravity {2}, time scale {3:0.###}", player.transform.position, player.GetComponent<Rigidbody>().velocity, Physics.gravity, Time.timeScale);
			Console.WriteLine("Camera at {0}, turned {1:0.#} degrees", Camera.main.transform.position, Camera.main.transform.rotation.eulerAngles.z);
		}
		// GUI controls group by exact rect y and keep their drawing order; labels and boxes print
		// bare, the rest in brackets.
		foreach (IGrouping<float, GUI.Control> row in GUI.controls.GroupBy(k => k.rect.y)) {
			Console.WriteLine(string.Join("  ", row.Select(k => k.kind == "Label" || k.kind == "Box" ? k.text : "[" + k.text + "]")));
		}
		// The holder exists only in the builder scene, so the selection and grid print only there.
		GameObject holder = GameObject.FindWithTag("Builder/BuildHolder");
		if (holder) {
			GameObject preview = GameObject.Find("BlockPreview");
			Console.WriteLine("selected: " + (preview.transform.childCount > 0 ? preview.transform.GetChild(0).name.Replace("(Clone)", "") : "none"));
			// Cells group on the second comma-separated field of their names, and each prints the
			// id before ':' in its block's name or "." when empty, padded to three columns:
			// "3:Slope90" prints "  3".
			foreach (IGrouping<string, Transform> row in holder.transform.Cast<Transform>().GroupBy(t => t.name.Split(',')[1])) {
				Console.WriteLine(string.Join("", row.Select(t => (t.childCount > 0 ? t.GetChild(0).name.Split(':')[0] : ".").PadLeft(3))));
			}
		}
	}

	/// <summary>What is drawn, in drawing order: an opaque image over the whole screen hides what came before.</summary>
	static void visible(Transform t, List<(float y, float x, string s)> items) {
		// An inactive object hides its whole subtree, so nothing below it is gathered.
		if (!t.gameObject.activeInHierarchy) {
			return;
		}
		Image cover = t.GetComponent<Image>();
		// The walk follows drawing order, so clearing here keeps only what is drawn over an opaque
		// image at least as wide as the screen, such as a faded-in fader.
		if (cover && cover.enabled && cover.color.a > 0.99f && ((RectTransform)t).sizeDelta.x >= Screen.width) {
			items.Clear();
		}
		// Image, Text and Selectable are each tried, so one object can add several entries; none
		// is added when the object is off screen.
		foreach (Component c in new Component[] { t.GetComponent<Image>(), t.GetComponent<Text>(), t.GetComponent<Selectable>() }.Where(k => k && onScreen(t))) {
			string s = c switch {
				Text x when x.enabled && x.color.a > 0.01f && x.text != "" => spread(x),
				Image i when i.enabled && i.sprite != null && i.color.a > 0.01f => "<" + i.sprite.name + ">",
				Toggle x => "[" + x.name + (x.isOn ? ": on]" : ": off]"),
				InputField f => "[" + f.name + ": " + f.text + "]",
				Button b => "[" + b.name.Replace("(Clone)", "") + (b.interactable ? "]" : ", locked]"),
				_ => null
			};
			if (s != null) {
				// Rows are 10-pixel bands: y 683 and 680 both round to 68 and share a row.
				items.Add((Mathf.Round(t.position.y / 10), t.position.x, s));
			}
		}
		// Children come after their parent, which matches their being drawn over it.
		foreach (Transform child in t) {
			visible(child, items);
		}
	}

	/// <summary>A text with the gaps its vertex effects put between the letters, a space for each letter width.</summary>
	static string spread(Text t) {
		// Without a vertex effect the letters sit at their normal spacing, so the text is returned
		// as it is. visible calls this only for non-empty text, so there is always a first letter.
		if (!t.GetComponent<BaseVertexEffect>()) {
			return t.text;
		}
		List<UIVertex> v = t.vertices;
		float width = t.fontSize / 2f;
		string s = t.text.Substring(0, 1);
		for (int i = 1; i < t.text.Length; i++) {
			// Each letter has four vertices, so letter i starts at vertex 4i. The gap to the
			// previous letter in half-font-size widths, less one, gives the spaces: at size 60 the
			// width is 30, so letters 90 apart get two spaces and letters 30 apart get none.
			s += new string(' ', Math.Max(0, (int)Math.Round((v[i * 4].position.x - v[i * 4 - 4].position.x) / width) - 1)) + t.text[i];
		}
		return s;
	}
}
