/*
 * Runs the program end to end in a temporary working folder with scripted console input, then
 * checks the saved prefs and printed screen dumps.
 */
using System;
using System.IO;
using Xunit;

public class StartTests : GameTest
{
	/// <summary>The README's session, typed into the start with the README's saved player.</summary>
	[Fact]
	public void ReadmeSessionReachesTheCampAndBuysACashPack()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		string oldFolder = Environment.CurrentDirectory;
		TextWriter oldOut = Console.Out;
		StringWriter output = new StringWriter();
		try
		{
			Environment.CurrentDirectory = folder;
			File.WriteAllText("game.prefs", "playerName=Hero\ngoldcoin=120\ncash=1000\nchars=1:1001:1\ntutorFlags=1\n");
			Console.SetIn(new StringReader("frame 25\ntap 290 335\nframe 10\nscreen\ntap 400 240\nframe 2\nscreen\nmenu Test_Call\nframe\ntap 290 350\nframe\nscreen\nquit\n"));
			Console.SetOut(output);
			Program.Main();
			string prefs = File.ReadAllText("game.prefs");
			Assert.Contains("BGMusic=1", prefs);
			Assert.Contains("goldcoin=110", prefs);
			// Cash rises from 1000 to 6525, a gain of 5525 matching the amount in the third screen
			// dump.
			Assert.Contains("cash=6525", prefs);
		}
		finally
		{
			Console.SetOut(oldOut);
			Environment.CurrentDirectory = oldFolder;
		}
		// Text before the first dump lands in screens[0], so screens[1] to screens[3] hold the
		// three dumps in order.
		string[] screens = output.ToString().Split("> screen");
		Assert.Contains("login/btnPressToStart/1", screens[1]);
		Assert.Contains("main/bg/0", screens[2]);
		Assert.Contains("获得银两 x5525", screens[3]);
	}
}
