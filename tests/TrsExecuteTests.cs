using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TRS;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TRS.exe の 実行 を利用者のように押して、jar と jam ができること。
    /// </summary>
    public class TrsExecuteTests
    {
        readonly string folder = NesRom.NewFolder();
        static readonly Encoding Sjis = Encoding.GetEncoding("Shift_JIS");

        Config NewConfig(string rom)
        {
            Directory.CreateDirectory(Path.Combine(folder, "out"));
            return new Config
            {
                DoJaFolder = Path.Combine(Trs.RepoRoot, "stubs/doja"),
                JavaSDKFolder = "/usr/bin",
                UserId = "123456789ABCDEF1231F",
                NesFileName = rom,
                OutputFolder = Path.Combine(folder, "out"),
                JarFileName = "game.jar",
                IAppliName = "ゲーム",
                HTTPURL = "",
            };
        }

        /// <summary>
        /// 画面設定のラジオボタンを選んで 実行 し、確認と結果のダイアログに答える。
        /// </summary>
        static string Execute(Config config, Point screen)
        {
            using (Trs trs = new Trs(config))
            {
                trs.Click(screen.X, screen.Y);
                trs.Click(680, 462);
                trs.ClickOk();
                Trs.WaitWindow(@"\.jam ");
                trs.ClickOk();
                return trs.Folder;
            }
        }

        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void ExecuteBuildsTheJarAndJamAndUploadsThem()
        {
            string ftpRoot = Path.Combine(folder, "ftp");
            Directory.CreateDirectory(ftpRoot);
            int port = FreePort();
            Config config = NewConfig(NesRom.Write(folder, "ゲーム.nes"));
            config.IsFTPUpload = true;
            config.FTPURL = "ftp://127.0.0.1:" + port + "/";
            config.FTPUserId = "trs";
            config.FTPPassword = "secret";
            Process ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -d " + ftpRoot + " -u trs -P secret") { UseShellExecute = false, RedirectStandardError = true });
            try
            {
                Thread.Sleep(1000);
                string trsFolder = Execute(config, new Point(146, 405)); // 256×240ドット

                string jar = Path.Combine(folder, "out", "game.jar");
                using (ZipArchive zip = ZipFile.OpenRead(jar))
                {
                    string[] names = zip.Entries.Select(e => e.FullName).ToArray();
                    Assert.Subset(names.ToHashSet(), new[] { "Main.class", "NES.class", "ppu.class", "ゲーム.nes", "icon1.gif", "icon2.gif" }.ToHashSet());
                }
                string[] jam = File.ReadAllLines(Path.Combine(folder, "out", "game.jam"), Sjis);
                Assert.Equal("AppName = ゲーム", jam[0]);
                Assert.Contains("AppClass = Main", jam);
                Assert.Contains("PackageURL = game.jar", jam);
                Assert.Contains("AppSize = " + new FileInfo(jar).Length, jam);
                Assert.Contains("DrawArea = 256x240", jam);
                Assert.Contains("AppIcon = icon1.gif,icon2.gif", jam);
                // TRS は日本時間で動かしている（Trs）が、GMT と書く時刻は UTC
                Assert.Contains("LastModified = " + new FileInfo(Path.Combine(trsFolder, "bin", "game.jar")).LastWriteTimeUtc.ToString("r"), jam);
                Assert.Contains(">ゲーム</A>", File.ReadAllText(Path.Combine(trsFolder, "bin", "download.html"), Sjis));

                Assert.Equal(File.ReadAllBytes(jar), File.ReadAllBytes(Path.Combine(ftpRoot, "game.jar")));
                Assert.True(File.Exists(Path.Combine(ftpRoot, "game.jam")));
                Assert.True(File.Exists(Path.Combine(ftpRoot, "download.html")));
            }
            finally
            {
                ftp.Kill();
            }
        }

        [Fact]
        public void ManualIconsAreMadeGifsAndNoIconLeavesAppIconOut()
        {
            string rom = NesRom.Write(folder, "game.nes");
            string big = Path.Combine(folder, "big.png");
            new Bitmap(200, 100).Save(big, System.Drawing.Imaging.ImageFormat.Png);
            string small = Path.Combine(folder, "small.gif");
            new Bitmap(48, 48).Save(small, System.Drawing.Imaging.ImageFormat.Gif);
            Config config = NewConfig(rom);
            config.IsIconAuto = false;
            config.IsIconManulal = true;
            config.IconBigFileName = big;
            config.IconSmallFileName = small;
            Execute(config, new Point(37, 428)); // 854×480ドット

            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(folder, "out", "game.jar")))
            {
                using (Image icon = Image.FromStream(zip.GetEntry("icon1.gif").Open()))
                {
                    Assert.Equal(96, icon.Width);
                }
                using (MemoryStream copied = new MemoryStream())
                {
                    zip.GetEntry("icon2.gif").Open().CopyTo(copied);
                    Assert.Equal(File.ReadAllBytes(small), copied.ToArray());
                }
            }
            Assert.Contains("DrawArea = 854x480", File.ReadAllLines(Path.Combine(folder, "out", "game.jam"), Sjis));

            config.IsIconManulal = false;
            config.IsIconNon = true;
            config.JarFileName = "noicon.jar";
            Execute(config, new Point(37, 451)); // 数値指定
            string[] jam = File.ReadAllLines(Path.Combine(folder, "out", "noicon.jam"), Sjis);
            Assert.Contains("DrawArea = 240x240", jam);
            Assert.DoesNotContain(jam, l => l.StartsWith("AppIcon"));
        }
    }
}
