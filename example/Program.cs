// Starts the game and plays it from standard input, one command a line; "--bundles" loads from asset bundles.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new GameHost();
        host.Boot(Array.IndexOf(args, "--bundles") >= 0);
        Console.Write(host.Describe());
        string line;
        while (!Simulation.Quitted && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line.Trim());
            host.Run(line);
            Console.Write(host.Describe());
        }
    }
}
