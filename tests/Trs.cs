using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using TRS;

namespace Tests
{
    /// <summary>
    /// TRS.exe をこのテストの出力から一時フォルダへ写して Config.xml を置き、
    /// Xvfb の上で利用者のように xdotool で操作する。
    /// </summary>
    sealed class Trs : IDisposable
    {
        public static readonly string RepoRoot = FindRepoRoot();
        public readonly string Folder = NesRom.NewFolder();
        Process process;
        string window;
        string lastOk;
        double scaleX, scaleY;

        static string FindRepoRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return dir;
        }

        public Trs(Config config)
        {
            string from = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(from).Where(f => f.EndsWith(".exe") || f.EndsWith(".dll") || f.EndsWith(".config")))
            {
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            }
            Directory.CreateDirectory(Path.Combine(Folder, "src"));
            foreach (string file in Directory.GetFiles(Path.Combine(from, "src")))
            {
                File.Copy(file, Path.Combine(Folder, "src", Path.GetFileName(file)));
            }
            Directory.CreateDirectory(Path.Combine(Folder, "res"));
            using (FileStream fs = File.Create(Path.Combine(Folder, "Config.xml")))
            {
                new XmlSerializer(typeof(Config)).Serialize(fs, config);
            }
            process = Process.Start(new ProcessStartInfo("mono", "TRS.exe") { WorkingDirectory = Folder, UseShellExecute = false, Environment = { ["TZ"] = "Asia/Tokyo" } });
            window = WaitWindow("^FCC - TRS$").Single();
            string[] geometry = Run("xdotool", "getwindowgeometry --shell " + window).Split('\n');
            scaleX = int.Parse(geometry.First(l => l.StartsWith("WIDTH=")).Substring(6)) / 729.0;
            scaleY = int.Parse(geometry.First(l => l.StartsWith("HEIGHT=")).Substring(7)) / 488.0;
        }

        public static string Run(string file, string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output.Trim();
            }
        }

        /// <summary>
        /// 名前が pattern に合う見えているウインドウが出るのを待つ。
        /// </summary>
        public static string[] WaitWindow(string pattern, string except = null)
        {
            for (int i = 0; i < 600; i++)
            {
                string[] found = Run("xdotool", "search --onlyvisible --name \"" + pattern + "\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(w => w != except).ToArray();
                if (found.Length > 0)
                {
                    Thread.Sleep(300);
                    return found;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException(pattern);
        }

        /// <summary>
        /// フォーム上の（デザイン時の）位置をクリックする。
        /// </summary>
        public void Click(int x, int y)
        {
            Run("xdotool", string.Format("mousemove --window {0} {1} {2} click 1", window, (int)(x * scaleX), (int)(y * scaleY)));
            Thread.Sleep(200);
        }

        /// <summary>
        /// 開いたダイアログ（確認のメッセージボックスか結果のフォーム）の OK ボタンを押す。
        /// （Mono はコントロールごとにその文字を名前にしたウインドウを作る）
        /// </summary>
        public void ClickOk()
        {
            string ok = WaitWindow("^OK$", lastOk).First();
            Run("xdotool", "mousemove --window " + ok + " 5 5 click 1");
            lastOk = ok;
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.WaitForExit();
        }
    }
}
