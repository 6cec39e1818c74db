using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FCC;
using TRS;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Translator が書いた NES.java を javac で Main と一緒にコンパイルし、
    /// DoJa の代わりのランチャーで動かした絵が、同じフレーム数の FCC の絵と同じになること。
    /// </summary>
    public class IAppliTests
    {
        readonly string folder = NesRom.NewFolder();
        static readonly string DoJaClasses = Path.Combine(Trs.RepoRoot, "stubs/doja/lib/profile/DoJa-5.1/doja_classes.zip");

        static string Run(string file, string args, string workingDirectory)
        {
            var info = new System.Diagnostics.ProcessStartInfo(file, args) { WorkingDirectory = workingDirectory, UseShellExecute = false, RedirectStandardError = true };
            using (var p = System.Diagnostics.Process.Start(info))
            {
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, file + " " + args + "\n" + error);
                return error;
            }
        }

        /// <summary>
        /// 実行と同じ順で jar と jam を作り、ランチャーで frames フレーム動かした絵を返す。
        /// </summary>
        Bitmap RunIAppli(string rom, int frames, string keys, string profile)
        {
            string src = Path.Combine(folder, "src");
            Directory.CreateDirectory(src);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "src")))
            {
                File.Copy(file, Path.Combine(src, Path.GetFileName(file)), true);
            }
            NESFile nesFile = new NESFile();
            nesFile.Load(rom);
            Translator tr = new Translator();
            tr.OrgAddress = 0x10000 - nesFile.PrgSize;
            if (profile != null)
            {
                tr.LoadExecuteCountFile(profile + "executeCount.bin");
                tr.LoadJumpInCountFile(profile + "jumpIn.bin");
            }
            tr.PreProcess(nesFile, true);
            tr.Execute(nesFile, Path.Combine(src, "NES.java"));

            string classes = Path.Combine(folder, "classes");
            Directory.CreateDirectory(classes);
            Run("javac", "-g:none -classpath " + DoJaClasses + " -sourcepath src -d classes src/Main.java", folder);
            File.Copy(rom, Path.Combine(classes, Path.GetFileName(rom)), true);
            Run("jar", "cMf ../game.jar .", classes);
            File.WriteAllText(Path.Combine(folder, "game.jam"), "AppName = game\nAppClass = Main\nPackageURL = game.jar\nDrawArea = 256x240\n");
            string png = Path.Combine(folder, "screen.png");
            Run("java", "-cp " + DoJaClasses + " launcher.Launcher game.jam " + frames + " screen.png " + keys, folder);
            return new Bitmap(png);
        }

        static Bitmap RunFcc(string rom, int frames, bool right)
        {
            FCC.FormMain form = FccTests.LoadForm(rom);
            if (right)
            {
                FccTests.Key(form, Keys.Right, true);
            }
            for (int i = 0; i < frames; i++)
            {
                form.Render();
            }
            return FccTests.Cpu(form).Bitmap;
        }

        static void AssertSamePicture(Bitmap expected, Bitmap actual)
        {
            for (int y = 0; y < 240; y++)
            {
                for (int x = 0; x < 256; x++)
                {
                    Assert.True((expected.GetPixel(x, y).ToArgb() & 0xFFFFFF) == (actual.GetPixel(x, y).ToArgb() & 0xFFFFFF), "pixel " + x + "," + y);
                }
            }
        }

        [Fact]
        public void TranslatedIAppliDrawsWhatFccDraws()
        {
            string rom = NesRom.Write(folder, "game.nes");
            Bitmap fcc = RunFcc(rom, 20, true);
            Bitmap iappli = RunIAppli(rom, 20, "RIGHT", null);

            AssertSamePicture(fcc, iappli);
            Assert.Equal(NesRom.SpriteColor, iappli.GetPixel(NesRom.SpriteX + 22, NesRom.SpriteY + 1).ToArgb() & 0xFFFFFF);

            // SEI の後の BRK は、FCC と同じく IRQ ベクタ（$C000）へ行かない: C060 JMP $C095 / C095 BRK / C096 JMP $C095
            byte[] brk = NesRom.Build();
            new byte[] { 0x4C, 0x95, 0xC0 }.CopyTo(brk, 16 + 0x60);
            new byte[] { 0x00, 0x4C, 0x95, 0xC0 }.CopyTo(brk, 16 + 0x95);
            string brkRom = Path.Combine(folder, "brk.nes");
            File.WriteAllBytes(brkRom, brk);
            AssertSamePicture(RunFcc(brkRom, 20, true), RunIAppli(brkRom, 20, "RIGHT", null));

            // トレーナーを飛ばし、$2002 の読み出しで $2006 の順を戻し、PRG ROM のページから DMA する
            string trainerRom = NesRom.WriteTrainerRom(folder, "trainer.nes");
            AssertSamePicture(RunFcc(trainerRom, 20, true), RunIAppli(trainerRom, 20, "RIGHT", null));
        }

        [Fact]
        public void ProfileGuidedIAppliDrawsWhatFccDraws()
        {
            string rom = NesRom.Write(folder, "game.nes");
            FCC.FormMain form = FccTests.LoadForm(rom);
            for (int i = 0; i < 5; i++) form.Render();
            typeof(FCC.FormMain).GetMethod("FormMain_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { form, new FormClosingEventArgs(CloseReason.UserClosing, false) });

            AssertSamePicture(RunFcc(rom, 20, true), RunIAppli(rom, 20, "RIGHT", rom));
        }
    }
}
