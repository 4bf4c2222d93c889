// The host: does the engine player's part. It loads the first scene, runs frames and reads
// commands from a script file given as argument, or from standard input.
using System;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Host.Start();
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try { Host.Execute(line); }
			catch (Exception e) { Exception inner = e.InnerException ?? e; Console.WriteLine("[host] " + (inner is ArgumentException ? inner.Message : inner.ToString())); }
		}
	}
}
