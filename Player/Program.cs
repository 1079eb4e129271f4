// The start: plays Unity's part for the game — loads "Logo", then runs typed commands from stdin or a file (first argument).
using System;
using System.IO;
using UnityEngine;

namespace PlayerHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host();
            host.Start();
            TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
            string line;
            while (!HostWorld.QuitRequested && (line = input.ReadLine()) != null)
            {
                string output;
                try { output = host.Run(line); }
                catch (Exception e) { output = "error: " + e.Message; }
                if (output.Length > 0) Console.WriteLine(output);
            }
            if (!HostWorld.QuitRequested) HostWorld.Quit();
            return 0;
        }
    }
}
