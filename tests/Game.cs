using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets fresh saves, a copy of the levels and the game's statics reset.</summary>
public abstract class Game : IDisposable {
	static readonly string src = find(new DirectoryInfo(AppContext.BaseDirectory));
	readonly TextWriter stdout = Console.Out;
	readonly StringWriter log = new StringWriter();
	protected readonly string data = temp(), saves = temp();
	protected string levels => Path.Combine(data, "Resources", "Levels");
	ScoreServer.Server server;

	protected Game() {
		Console.SetOut(log);
		Directory.CreateDirectory(levels);
		foreach (string f in Directory.GetFiles(Path.Combine(src, "Resources", "Levels"))) {
			File.Copy(f, Path.Combine(levels, Path.GetFileName(f)));
		}
		Application.dataPath = data;
		Application.persistentDataPath = saves;
		PlayerPrefs.DeleteAll();
		Environment.SetEnvironmentVariable("SCORE_SERVER_URL", "http://127.0.0.1:" + FreePort() + "/");
	}

	static string find(DirectoryInfo d) => Directory.Exists(Path.Combine(d.FullName, "src", "Resources")) ? Path.Combine(d.FullName, "src") : find(d.Parent);

	static string temp() => Directory.CreateTempSubdirectory("tilt").FullName;

	protected static int FreePort() {
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>Starts the score server on the address the game posts to.</summary>
	protected string StartServer() {
		server = new ScoreServer.Server(new Uri(Environment.GetEnvironmentVariable("SCORE_SERVER_URL")).Port);
		return server.Address;
	}

	protected void Start(string scene = Scenes.Main) {
		GameManager.Reset();
		typeof(ColorManager).GetField("onColorUpdated", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		BuildHolder.levelName = BuildHolder.timeToBeat = null;
		BuildHolder.levelLength = BuildHolder.levelHeight = 0;
		BuildHolder.goldBlocks = BuildHolder.silverBlocks = BuildHolder.bronzeBlocks = "0";
		BuildHolder.saved = false;
		Time.timeScale = 1;
		Engine.quit = false;
		Input.acceleration = Vector3.zero;
		Input.axes.Clear();
		GUI.typed = null;
		Host.Start(scene);
	}

	/// <summary>Sets saved ints, as an earlier session would have left them.</summary>
	protected static void Saved(params (string key, int value)[] prefs) {
		foreach (var p in prefs) {
			PlayerPrefs.SetInt(p.key, p.value);
		}
	}

	/// <summary>Runs typed lines and returns what they printed.</summary>
	protected string Run(params string[] lines) {
		int mark = log.GetStringBuilder().Length;
		foreach (string line in lines) {
			Host.Run(line);
		}
		return log.ToString().Substring(mark);
	}

	protected string Screen() => Run("show");

	/// <summary>The platform hides the game for that long, then shows it, with the messages it sends.</summary>
	protected void Hidden(string seconds) {
		GameObject splash = GameObject.Find("UIManager").GetComponent<UIManager>().SplashScreen.gameObject;
		Engine.Send(splash, "OnHideUnity", false);
		Run("wait " + seconds);
		Engine.Send(splash, "OnHideUnity", true);
	}

	protected static string Pref(string key) => PlayerPrefs.GetString(key, null);

	/// <summary>Main scene with online set up, tapped through to the main menu.</summary>
	protected void ToMenu(params (string, int)[] prefs) {
		Saved(prefs.Append(("OnlineSetup", 1)).ToArray());
		Start();
		Run("click Tap", "wait 3");
	}

	public void Dispose() {
		server?.Stop();
		Console.SetOut(stdout);
		Engine.quit = false;
		Directory.Delete(data, true);
		Directory.Delete(saves, true);
	}
}
