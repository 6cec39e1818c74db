using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FCC;
using Microsoft.DirectX.DirectInput;
using Xunit;

namespace Tests
{
    public class FccTests : IDisposable
    {
        readonly string folder = NesRom.NewFolder();
        readonly string oldCurrent = Directory.GetCurrentDirectory();

        public FccTests()
        {
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(oldCurrent);
        }

        /// <summary>
        /// FormMain_Load がファイル選択の後に行うことをして、ROMを読み込んだ FormMain を返す。
        /// </summary>
        internal static FormMain LoadForm(string romPath)
        {
            FormMain form = new FormMain();
            Keyboard.Instance.Create(form);
            NESFile nesFile = new NESFile();
            nesFile.Load(romPath);
            PAD pad1 = new PAD(), pad2 = new PAD();
            CPU cpu = new CPU(pad1, nesFile);
            cpu.ReferenceCPU = new CPU(pad2, nesFile);
            Set(form, "nesFile", nesFile);
            Set(form, "pad1", pad1);
            Set(form, "pad2", pad2);
            Set(form, "cpu", cpu);
            return form;
        }

        static void Set(FormMain form, string name, object value)
        {
            typeof(FormMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, value);
        }

        internal static CPU Cpu(FormMain form)
        {
            return (CPU)typeof(FormMain).GetField("cpu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        internal static void Key(Control control, Keys key, bool down)
        {
            string name = down ? "OnKeyDown" : "OnKeyUp";
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(key) });
        }

        static int Rgb(Bitmap bitmap, int x, int y)
        {
            return bitmap.GetPixel(x, y).ToArgb() & 0xFFFFFF;
        }

        [Fact]
        public void RomIsRunAndDrawnFrameByFrame()
        {
            FormMain form = LoadForm(NesRom.Write(folder, "rom.nes"));
            for (int i = 0; i < 3; i++) form.Render();

            Bitmap bitmap = Cpu(form).Bitmap;
            Assert.Equal(NesRom.BgColor, Rgb(bitmap, 5, 3));
            Assert.Equal(NesRom.SpriteColor, Rgb(bitmap, NesRom.SpriteX + 1, NesRom.SpriteY + 1));
            Assert.Equal(0, Rgb(bitmap, 100, 100));

            // トレーナーを飛ばし、$2002 の読み出しで $2006 の順を戻し、PRG ROM のページから DMA する
            form = LoadForm(NesRom.WriteTrainerRom(folder, "trainer.nes"));
            for (int i = 0; i < 3; i++) form.Render();
            bitmap = Cpu(form).Bitmap;
            Assert.Equal(NesRom.BgColor, Rgb(bitmap, 5, 3));
            Assert.Equal(NesRom.SpriteColor, Rgb(bitmap, 0x80 + 1, NesRom.SpriteY + 1));
            Assert.Equal(0, Rgb(bitmap, NesRom.SpriteX + 1, NesRom.SpriteY + 1));
        }

        [Fact]
        public void HeldArrowKeyMovesTheSprite()
        {
            FormMain form = LoadForm(NesRom.Write(folder, "rom.nes"));
            for (int i = 0; i < 3; i++) form.Render();
            Key(form, Keys.Right, true);
            for (int i = 0; i < 5; i++) form.Render();
            Key(form, Keys.Right, false);
            for (int i = 0; i < 3; i++) form.Render();

            Bitmap bitmap = Cpu(form).Bitmap;
            Assert.Equal(0, Rgb(bitmap, NesRom.SpriteX + 1, NesRom.SpriteY + 1));
            Assert.Equal(NesRom.SpriteColor, Rgb(bitmap, NesRom.SpriteX + 5, NesRom.SpriteY + 1));
            Assert.Equal(0, Rgb(bitmap, NesRom.SpriteX + 5 + 8, NesRom.SpriteY + 1));
        }

        [Fact]
        public void PadIsReadInButtonOrderAfterStrobe()
        {
            PAD pad = new PAD();
            pad.SetKeyState(new[] { Microsoft.DirectX.DirectInput.Key.X, Microsoft.DirectX.DirectInput.Key.Return, Microsoft.DirectX.DirectInput.Key.RightArrow });
            pad.GetPad1();
            pad.SetPad1(1);
            pad.SetPad1(0);

            int[] expected = { 0x41, 0, 0, 0x41, 0, 0, 0, 0x41, 0x41 };
            foreach (int value in expected)
            {
                Assert.Equal(value, pad.GetPad1());
            }
            Assert.Equal(0x41, pad.GetPad2());
            Assert.Equal(0, pad.GetPad2());

            pad.SetKeyState(null);
            Assert.Equal(0, pad.GetPad1());
        }

        [Fact]
        public void ScreenshotGifsAreWrittenAtFrame360()
        {
            FormMain form = LoadForm(NesRom.Write(folder, "shot.nes"));
            Summary.FrameCount = 359;
            form.Render();
            Assert.False(File.Exists("shot1.gif"));
            form.Render();

            using (Image small = Image.FromFile(Path.Combine(folder, "shot1.gif")))
            using (Image big = Image.FromFile(Path.Combine(folder, "shot2.gif")))
            {
                Assert.Equal(48, small.Width);
                Assert.Equal(96, big.Height);
            }
        }

        [Fact]
        public void ProfileFilesAreWrittenBesideTheRomOnClose()
        {
            string rom = NesRom.Write(Path.Combine(folder, "roms"), "prof.nes");
            FormMain form = LoadForm(rom);
            for (int i = 0; i < 3; i++) form.Render();
            typeof(FormMain).GetMethod("FormMain_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { form, new FormClosingEventArgs(CloseReason.UserClosing, false) });

            Assert.Equal(0x10000 * 4, new FileInfo(rom + "executeCount.bin").Length);
            using (BinaryReader br = new BinaryReader(File.OpenRead(rom + "jumpIn.bin")))
            {
                br.BaseStream.Position = 0xC060 * 4;
                Assert.True(br.ReadUInt32() > 0);
            }
            Assert.Contains("C060\t\t", File.ReadAllText(rom + "executeCount.txt"));
            Assert.True(File.Exists(rom + "jumpIn.txt"));
            Assert.Contains("total flame count=", File.ReadAllText(rom + "Summry.txt"));
        }

        [Fact]
        public void NotNesFileGivesNesFilesOwnError()
        {
            string path = Path.Combine(folder, "bad.nes");
            File.WriteAllText(path, "not a rom");
            ApplicationException ex = Assert.Throws<ApplicationException>(() => new NESFile().Load(path));
            Assert.Equal("指定したファイルは、NESファイルではありません。", ex.Message);

            // 読み込まずに閉じた時は何も書かない
            FormMain form = new FormMain();
            typeof(FormMain).GetMethod("FormMain_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { form, new FormClosingEventArgs(CloseReason.UserClosing, false) });
            Assert.Empty(Directory.GetFiles(folder, "*.txt"));
        }

        [Fact]
        public void NesFileReadsTheHeader()
        {
            NESFile nesFile = new NESFile();
            nesFile.Load(NesRom.Write(folder, "m.nes"));
            Assert.Equal(0x4000, nesFile.PrgSize);
            Assert.Equal(0x2000, nesFile.ChrRom.Length);
            Assert.Equal(0, nesFile.Mapper);
            Assert.Equal(0x78, nesFile.PrgRom[0]);
            // マッパー番号の下位4ビットはヘッダの7バイト目の上位、上位4ビットは8バイト目の上位
            nesFile.Load(NesRom.Write(folder, "m66.nes", mapper: 66));
            Assert.Equal(66, nesFile.Mapper);
        }

        [Fact]
        public void PublicCallsWriteTheirFiles()
        {
            string rom = NesRom.Write(Path.Combine(folder, "roms"), "pub.nes");
            new NESImageRender(rom).GetScreenCapture(Path.Combine(folder, "icon"), 3);
            using (Image small = Image.FromFile(Path.Combine(folder, "icon1.gif")))
            using (Image big = Image.FromFile(Path.Combine(folder, "icon2.gif")))
            {
                Assert.Equal(48, small.Height);
                Assert.Equal(96, big.Width);
            }

            NESFile nesFile = new NESFile();
            nesFile.Load(rom);
            nesFile.SaveChrRomToGif();
            Assert.Equal(9, Directory.GetFiles(Path.Combine(folder, "roms"), "CHRROM*.gif").Length);
            // CHR ROM が2ページ（16KB）なら、画像は2倍の高さ
            byte[] twoPages = NesRom.Build();
            twoPages[5] = 2;
            Array.Resize(ref twoPages, twoPages.Length + 0x2000);
            Directory.CreateDirectory(Path.Combine(folder, "two"));
            File.WriteAllBytes(Path.Combine(folder, "two", "two.nes"), twoPages);
            NESFile twoPageFile = new NESFile();
            twoPageFile.Load(Path.Combine(folder, "two", "two.nes"));
            twoPageFile.SaveChrRomToGif();
            using (Image sheet = Image.FromFile(Path.Combine(folder, "two", "CHRROM8.gif")))
            {
                Assert.Equal(256, sheet.Height);
            }

            File.Copy(rom, "smb.nes");
            byte[] code = new byte[0x8000];
            code[0] = 0xEA;
            File.WriteAllBytes("testcode.bin", code);
            nesFile.CreateTestCode();
            byte[] test = File.ReadAllBytes("test.nes");
            Assert.Equal(16 + 0x8000 + 0x2000, test.Length);
            Assert.Equal(0xEA, test[16]);
            Assert.Equal(0xFF, test[16 + 0x8000 + 0x10]);
        }
    }
}
