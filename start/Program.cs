using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs its first frame, then reads commands from the file named as
/// the argument or from standard input. At the end of the input the game quits as the app does.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Scene.Build();
		Engine.Frame();
		string line;
		while (!Engine.Quitting && (line = input.ReadLine()) != null)
		{
			Commands.Run(line);
		}
		Application.Quit();
	}
}
