// The example: plays the host's part for one screen. It loads the game data, and the profile from
// the current folder; lays out the screen; steps the loop; presses each named button in turn,
// stepping the loop for a few simulated seconds after each; and prints what the screen shows
// after each step.
//   dotnet run --project example -- SCREEN [Component.method[:value] ...]
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		if (args.Length == 0) {
			Console.Error.WriteLine("usage: SCREEN [Component.method[:value] ...]");
			return 2;
		}
		// Data that a server hands over is in place before the screen starts.
		string[] fields = args.Skip(1).Where(a => Screens.StaticField(a) != null).ToArray();
		foreach (string field in fields) {
			Screens.Press(field);
		}
		Screens.Open(args[0]);
		Run(args[0]);
		foreach (string call in args.Skip(1).Where(a => !fields.Contains(a))) {
			Screens.Press(call);
			Run(call);
		}
		return 0;
	}

	static void Run(string step) {
		Host.Run(Screens.StepSeconds);
		Console.WriteLine("== " + step);
		foreach (string line in Screens.Show()) {
			Console.WriteLine("  " + line);
		}
	}
}
