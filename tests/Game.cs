using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Runs the built example as its own process on typed commands and returns what it prints.
static class Game
{
	public static string Run(params string[] commands)
	{
		string folder = Path.GetDirectoryName(typeof(Game).Assembly.Location);
		var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(folder, "Example.dll") + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			WorkingDirectory = folder
		};
		using var process = Process.Start(start);
		process.StandardInput.Write(string.Join("\n", commands) + "\n");
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		Assert.DoesNotContain("exception", output);
		Assert.DoesNotContain("not on screen", output);
		return output;
	}

	// Skips the opening, so the commands start on the main screen.
	public static string FromMain(params string[] commands) => Run(new[] { "wait 0.1", "click SkipButton" }.Concat(commands).ToArray());

	public static void InOrder(string output, params string[] lines)
	{
		int at = 0;
		foreach (string line in lines)
		{
			int found = output.IndexOf(line, at);
			Assert.True(found >= 0, "missing, in this order: " + line + "\n" + output);
			at = found + line.Length;
		}
	}

	// The game time of the first printed line that holds text.
	public static double At(string output, string text)
	{
		var match = Regex.Match(output, @"\[([0-9.]+)\] [^\n]*" + Regex.Escape(text));
		Assert.True(match.Success, "missing: " + text + "\n" + output);
		return double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
	}
}
