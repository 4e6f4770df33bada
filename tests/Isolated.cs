using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

/// <summary>
/// Runs each test in a process of its own, since the game's statics (singletons, ad events,
/// pools) would leak from one scene into the next.
/// </summary>
public static class Isolated
{
	/// <summary>
	/// In the test runner: runs the calling test in its own process, fails when it fails, and
	/// returns true. In that process: returns false, so that the test's body runs.
	/// </summary>
	public static bool InOwnProcess(object test, [CallerMemberName] string method = "")
	{
		if (Environment.GetEnvironmentVariable("GAME_TEST_PROCESS") != null)
		{
			return false;
		}
		string output = Start(Environment.ProcessId.ToString(), test.GetType().FullName, method);
		Assert.True(output.EndsWith("passed" + Environment.NewLine), output);
		return true;
	}

	/// <summary>
	/// Starts the game in a process of its own, as a player does, and returns what it printed.
	/// </summary>
	public static string Host(string saveFolder, int seed, params string[] commands)
	{
		return Start("--host", seed.ToString(), saveFolder, string.Join("\n", commands) + "\nquit\n");
	}

	private static string Start(string first, string second, string third, string input = "")
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		foreach (string argument in new string[] { typeof(Isolated).Assembly.Location, first, second, third })
		{
			start.ArgumentList.Add(argument);
		}
		start.Environment["GAME_TEST_PROCESS"] = "1";
		using (Process process = Process.Start(start))
		{
			process.StandardInput.Write(input);
			process.StandardInput.Close();
			var error = process.StandardError.ReadToEndAsync();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output + error.Result;
		}
	}

	public static int Main(string[] args)
	{
		if (args[0] == "--host")
		{
			Program.Main(new string[] { args[1], args[2] });
			return 0;
		}
		// Tests may take the game's printing for themselves.
		TextWriter output = Console.Out;
		object test = Activator.CreateInstance(Type.GetType(args[1]));
		try
		{
			test.GetType().GetMethod(args[2]).Invoke(test, null);
		}
		catch (TargetInvocationException e)
		{
			output.WriteLine(e.InnerException);
			return 1;
		}
		output.WriteLine("passed");
		return 0;
	}
}
