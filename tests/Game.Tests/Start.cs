using System;
using System.Diagnostics;
using System.IO;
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
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "host.dll") + "\" --data \"" + p_dataDir + "\"");
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.WorkingDirectory = AppContext.BaseDirectory;
		using (Process process = Process.Start(info))
		{
			process.StandardInput.Write(string.Join("\n", p_commands) + "\n");
			process.StandardInput.Close();
			string error = null;
			process.ErrorDataReceived += (s, e) => { if (e.Data != null) { error += e.Data + "\n"; } };
			process.BeginErrorReadLine();
			string output = process.StandardOutput.ReadToEnd();
			Assert.True(process.WaitForExit(120000), "the start did not end");
			Assert.True(error == null, "standard error: " + error);
			Assert.DoesNotContain("Exception", output);
			return output;
		}
	}
}
