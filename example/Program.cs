/*
 * Runs a scene as the engine would: `Game`, or `LevelEditor [level]`, then frames on the lines of
 * the standard input until it ends. Run from the repository root, where config.xml and Assets/ are.
 */
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Load(args.Length > 0 ? args[0] : "Game", args.Length > 1 ? args[1] : string.Empty);
		Engine.Run(Console.In);
	}
}
