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
	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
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
