using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuAndTutorialTests
    {
        [Fact]
        public void Probe()
        {
            var log = new System.Text.StringBuilder();
            Action<LogType, string> h = (t, m) => log.AppendLine(t + ": " + (m.Length > 300 ? m.Substring(0, 300) : m));
            HostWorld.LogMessage += h;
            var g0 = new GameHarness();
            var cache = System.IO.Path.Combine(g0.RunDir, "cache");
            System.IO.Directory.CreateDirectory(cache);
            var lines = new System.Collections.Generic.List<string>();
            for (int i = 0; i < 12; i++) lines.Add("f" + i + ";0;0");
            lines.Add("ZipedSize:0"); lines.Add("UnzipedSize:0");
            System.IO.File.WriteAllLines(System.IO.Path.Combine(cache, "res.cfg"), lines);
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(cache, "res.data"), new byte[0]);
            using (var g = g0.Start())
            {
                string last = "";
                for (int i = 0; i < 4000; i++)
                {
                    if (Application.loadedLevelName != last) { last = Application.loadedLevelName; log.AppendLine("### frame " + i + " scene " + last); }
                    HostWorld.RunFrame();
                    if (i == 200) log.AppendLine("CMD " + g.Run("send NGUILogin ShowList", "frames 5", "send LoginScene OnButtonClickStart"));
                }
                log.AppendLine(g.Tree());
            }
            HostWorld.LogMessage -= h;
            System.IO.File.WriteAllText("/tmp/tplatform/probe.txt", log.ToString());
        }
    }
}
