/*
 * Stand-in for the Unity engine: the console. Each message is printed as one line on the standard
 * output, errors prefixed with "Error:".
 */
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}
}
