// Starts the game in real time: settings from the environment, commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Dictionary<string, string> settings = new Dictionary<string, string>();
		foreach (string key in new[] { "WWW_HOSTS", "SCREEN_WIDTH", "SCREEN_HEIGHT", "LANGUAGE", "DATA_PATH", "PERSISTENT_PATH" })
			settings[key] = Environment.GetEnvironmentVariable(key) ?? string.Empty;
		Game game = new Game(settings, false);

		BlockingCollection<string> commands = new BlockingCollection<string>();
		// Console.ReadLine blocks, so a background thread queues the lines while this loop keeps
		// running frames; end of input queues quit, and IsBackground lets the process end while a
		// read still waits.
		new Thread(delegate ()
		{
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			commands.Add("quit");
		}) { IsBackground = true }.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double next = 0;
		while (!game.Quit)
		{
			string command;
			// A command waits until next: after "wait 2" taken at 10 s, next is 12 s, and the
			// lines after it stay queued until then.
			if (clock.Elapsed.TotalSeconds >= next && commands.TryTake(out command))
				next = clock.Elapsed.TotalSeconds + double.Parse(game.Do(command), CultureInfo.InvariantCulture);
			Host.Frame();
			Thread.Sleep((int)(Host.FrameTime * 1000));
		}
	}
}
