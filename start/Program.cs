// The start program: boots a scene (default "loading") and runs the typed input on stdin, one command a line, until EOF or quit.
using System;
using UnityEngine;

namespace Start
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Driver.Boot(args.Length > 0 ? args[0] : "loading");
			string line;
			while (!Application.quitRequested && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				string output = Driver.Command(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			return 0;
		}
	}
}
