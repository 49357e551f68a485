// The start: does the engine host's part (builds scenes by name, runs the frame loop, feeds typed input, prints the GUI).
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	private const float FRAME = 1f / 60f;

	public static int Main(string[] p_args)
	{
		// The invariant culture is set for this thread and for threads created later.
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		string dataDir = Path.Combine(Path.GetTempPath(), "game-data");
		// The loop stops one argument early so "--data" always has a value after it; the last
		// "--data" wins.
		for (int i = 0; i < p_args.Length - 1; i++)
		{
			if (p_args[i] == "--data") { dataDir = Path.GetFullPath(p_args[i + 1]); }
		}
		Directory.CreateDirectory(dataDir);
		string assets = Path.Combine(AppContext.BaseDirectory, "Assets");
		EngineHost.Init(dataDir, Path.Combine(assets, "StreamingAssets"), Path.Combine(assets, "Resources"));
		EngineHost.SceneBuilder = Scenes.Build;
		EngineHost.LoadScene("_Start");
		// One frame runs before any input is read.
		EngineHost.Step();

		string line;
		while (!EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with '#' are skipped without echo.
			if (line.Length == 0 || line.StartsWith("#")) { continue; }
			Console.WriteLine("> " + line);
			if (!Commands.Run(line)) { break; }
		}
		return 0;
	}
}
