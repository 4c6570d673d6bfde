using System;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// Starts the game: `dotnet run --project start [-- --frames N]`. It stops when the game quits,
	/// or after N frames (default 600).
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = 600;
			int i = Array.IndexOf(args, "--frames");
			if (i >= 0 && i + 1 < args.Length)
			{
				frames = int.Parse(args[i + 1]);
			}
			using (var host = new Host())
			{
				host.Launch();
				int ran = host.Run(frames);
				Console.WriteLine(string.Format("Stopped after {0} frames{1}.", ran, EngineHost.QuitRequested ? " (the game quit)" : ""));
			}
			return 0;
		}
	}
}
