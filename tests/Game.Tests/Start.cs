using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// Runs the start (host) as a user does: a data folder, typed commands on standard input, the printed screen back.
/// </summary>
public static class Start
{
	/// <summary>PlayerPrefs of a player who has finished level_1, so that Play opens the Play window.</summary>
	public const string LEVEL_1_FINISHED = "{\"level_1F\":[\"int\",\"1\"]}";

	/// <summary>A new data folder, with the given PlayerPrefs file content if any.</summary>
	public static string NewDataDir(string p_playerPrefs = null)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		if (p_playerPrefs != null)
		{
			File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), p_playerPrefs);
		}
		return dir;
	}

	/// <summary>The output split at each "screen" command: [0] is what came before the first.</summary>
	public static string[] Screens(string p_output)
	{
		return p_output.Split("> screen\n");
	}

	public static string Run(string p_dataDir, params string[] p_commands)
	{
		return Run(p_dataDir, p_commands, new (Action, string[])[0]);
	}

	/// <summary>
	/// Runs p_commands, then each step: once the start has done the commands before it, calls its action (e.g. to stop
	/// or start the server) and runs its commands.
	/// </summary>
	public static string Run(string p_dataDir, string[] p_commands, params (Action action, string[] commands)[] p_steps)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "host.dll") + "\" --data \"" + p_dataDir + "\"");
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.WorkingDirectory = AppContext.BaseDirectory;
		using (Process process = Process.Start(info))
		{
			StringBuilder output = new StringBuilder();
			string error = null;
			process.OutputDataReceived += (s, e) => { if (e.Data != null) { lock (output) { output.Append(e.Data).Append('\n'); } } };
			process.ErrorDataReceived += (s, e) => { if (e.Data != null) { error += e.Data + "\n"; } };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			process.StandardInput.Write(string.Join("\n", p_commands) + "\n");
			for (int i = 0; i < p_steps.Length; i++)
			{
				// the start echoes a command before it runs it: the marker's echo comes once the commands before it are done
				string marker = "step" + i;
				process.StandardInput.Write(marker + "\n");
				process.StandardInput.Flush();
				Assert.True(SpinWait.SpinUntil(() => { lock (output) { return output.ToString().Contains("> " + marker + "\n"); } }, 120000), "the start did not get to " + marker);
				p_steps[i].action();
				process.StandardInput.Write(string.Join("\n", p_steps[i].commands) + "\n");
			}
			process.StandardInput.Close();
			Assert.True(process.WaitForExit(120000), "the start did not end");
			process.WaitForExit();
			Assert.True(error == null, "standard error: " + error);
			Assert.DoesNotContain("Exception", output.ToString());
			return output.ToString();
		}
	}
}
