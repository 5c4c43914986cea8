using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit.Sdk;

[assembly: Start.Cleanup]

// Runs the start (example/) in a fresh process, fed with commands, as a person would.
public class Start
{
	public readonly string dir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
	public string player = "player1";
	public string error = "";
	public readonly Dictionary<string, string> env = new Dictionary<string, string>(); // more settings for the start
	static readonly List<string> dirs = new List<string>();

	public string prefsFile => Path.Combine(dir, "prefs-" + player + ".txt");
	public string cloudDir => Path.Combine(dir, "cloud");

	public Start()
	{
		Directory.CreateDirectory(dir);
		dirs.Add(dir);
	}

	// After each test, the folders of its starts go.
	[AttributeUsage(AttributeTargets.Assembly)]
	public class Cleanup : BeforeAfterTestAttribute
	{
		public override void After(MethodInfo test)
		{
			foreach (string d in dirs)
				Directory.Delete(d, true);
			dirs.Clear();
		}
	}

	// Plays the commands (one a line) and returns what the start printed.
	public string Run(params string[] commands)
	{
		ProcessStartInfo p = new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\"") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = dir,
		};
		p.Environment["PREFS_FILE"] = prefsFile;
		p.Environment["SAVE_CLOUD_DIR"] = cloudDir;
		p.Environment["PLAYER_ID"] = player;
		p.Environment["PLAYER_NAME"] = "Name of " + player;
		p.Environment["RANDOM_SEED"] = "1";
		foreach (var kv in env)
			p.Environment[kv.Key] = kv.Value;
		using Process proc = Process.Start(p);
		var err = proc.StandardError.ReadToEndAsync();
		var output = proc.StandardOutput.ReadToEndAsync();
		// "sleep SECONDS" is the person waiting in real time before typing on (no command is sent).
		foreach (string c in commands) {
			if (c.StartsWith("sleep ")) {
				proc.StandardInput.Flush();
				System.Threading.Thread.Sleep((int)(double.Parse(c.Substring(6), System.Globalization.CultureInfo.InvariantCulture) * 1000));
			} else
				proc.StandardInput.WriteLine(c);
		}
		proc.StandardInput.Close();
		proc.WaitForExit(120000);
		error = err.Result;
		return output.Result;
	}

	// A start whose saves already hold these lines (type, key, value), the tutorial done.
	public static Start Seeded(params string[] lines)
	{
		Start s = new Start();
		File.WriteAllText(s.prefsFile, "I\tTutorial\t1\n" + string.Join("\n", lines) + "\n");
		return s;
	}

	// The output parted by the line an unknown command MARK prints.
	public static string[] Parts(string o, string mark = "--")
	{
		return o.Split("unknown command " + mark);
	}

	public static int Count(string o, string s)
	{
		return o.Split(s).Length - 1;
	}

	// The start's scene in this test process, on a fresh save, for what the console does not print;
	// then the commands.
	public static void InProcess(params string[] commands)
	{
		Start saves = new Start();
		Environment.SetEnvironmentVariable("PREFS_FILE", saves.prefsFile);
		Environment.SetEnvironmentVariable("SAVE_CLOUD_DIR", saves.cloudDir);
		UnityEngine.Engine.Reset();
		Scene.Build();
		foreach (string c in commands)
			Program.Run(c, TextWriter.Null);
	}

	// What the start saved, as the PlayerPrefs stand-in's file holds it.
	public string Saved()
	{
		return File.Exists(prefsFile) ? File.ReadAllText(prefsFile) : "";
	}
}
