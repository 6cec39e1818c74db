/*
 * Hosts the emulator in a fixed window. On load it asks for a .nes file and builds two CPU
 * instances that share the loaded file but each read their own PAD. Each Render call feeds the
 * keyboard state to both pads, runs the main CPU through a 262-line frame while switching VBlank
 * and sprite-zero flags on both CPUs, then draws. Summary keeps timings and frame counts across
 * calls, and closing the form writes the main CPU's counters and those timings to files beside the
 * ROM.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using System.IO;
using System.Diagnostics;
using Microsoft.DirectX.DirectInput;

namespace FCC
{
    /// <summary>
    /// Process-wide counters read when the summary file is written; the two stopwatches are only
    /// started and stopped here, so they accumulate over all frames.
    /// </summary>
    internal static class Summary
    {
        public static long EmulationExecuteClock = 0;
        public static long TranslationExecuteClock = 0;
        public static int FrameCount = 0;
        public static Stopwatch stopwatchCPU = new Stopwatch();
        public static Stopwatch stopwatchPPU = new Stopwatch();
    }

    public partial class FormMain : Form
    {
        /// <summary>
        /// cpu reads pad1 and cpu.ReferenceCPU reads pad2; both pads get identical key state, and
        /// both CPUs share nesFile.
        /// </summary>
        private NESFile nesFile;
        private CPU cpu;
        private PAD pad1, pad2;

        public FormMain()
        {
            InitializeComponent();
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // Overrides the designer size; Opaque stops WinForms erasing the background before
            // Paint draws the bitmap.
            this.ClientSize = new Size(256, 256);
            SetStyle(ControlStyles.Opaque, true);

            DialogResult r = openFileDialog1.ShowDialog();
            // Cancelling closes the form before nesFile is set, which FormClosing uses to skip
            // writing files.
            if (r != DialogResult.OK)
            {
                this.Close();
                return;
            }

            // The keyboard device must be bound to this window before Render calls GetPushedKeys.
            Keyboard.Instance.Create(this);

            nesFile = new NESFile();
            nesFile.Load(openFileDialog1.FileName);
            pad1 = new PAD();
            pad2 = new PAD();
            cpu = new CPU(pad1, nesFile);
            cpu.ReferenceCPU = new CPU(pad2, nesFile);
        }

        public void Render()
        {
            // パッドの読み込み
            Microsoft.DirectX.DirectInput.Key[] pushedKeys = Keyboard.Instance.GetPushedKeys();
            pad1.SetKeyState(pushedKeys);
            pad2.SetKeyState(pushedKeys);
            // CPUの実行
            Summary.stopwatchCPU.Start();
            const int CYCLES_PER_LINE = 113;
            int line = 0;
            for (; line < 8; line++)
            {
                this.cpu.Clk += CYCLES_PER_LINE;
                this.cpu.ExecuteFast();
            }
            // Both CPUs get the flag changes, but only the main CPU's ExecuteFast is called in
            // this method.
            this.cpu.ClearVBlank();
            this.cpu.ReferenceCPU.ClearVBlank();
            for (; line < 232; line++)
            {
                if(line == 30)
                {
                    this.cpu.SetSpriteZeroHit();
                    this.cpu.ReferenceCPU.SetSpriteZeroHit();
                }
                this.cpu.Clk += CYCLES_PER_LINE;
                this.cpu.ExecuteFast();
            }
            this.cpu.SetVBlank();
            this.cpu.ClearSpriteZeroHit();
            this.cpu.ReferenceCPU.SetVBlank();
            this.cpu.ReferenceCPU.ClearSpriteZeroHit();
            for (; line < 262; line++)
            {
                this.cpu.Clk += CYCLES_PER_LINE;
                this.cpu.ExecuteFast();
            }
            Summary.stopwatchCPU.Stop();
            // 画像生成
            Summary.stopwatchPPU.Start();
            this.cpu.Render();
            this.cpu.ReferenceCPU.Render();

            // for the dancing wave cpu
            if(Summary.FrameCount == 360)
            {
                Bitmap src = this.cpu.Bitmap;
                for(int i = 1; i <= 2; ++i)
                {
                    int size = 48 * i;
                    Bitmap dst = new Bitmap(size, size);
                    Graphics g = Graphics.FromImage(dst);
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.DrawImage(src, 0, 0, size, size);
                    dst.Save(Path.GetFileNameWithoutExtension(nesFile.FileName) + i + ".gif", System.Drawing.Imaging.ImageFormat.Gif);
                    g.Dispose();
                    dst.Dispose();
                }
            }
            
            Invalidate();
            Summary.stopwatchPPU.Stop();
            Summary.FrameCount += 1;
        }

        private void FormMain_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawImage(this.cpu.Bitmap, 0, 0);
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(nesFile == null)
            {
                return;
            }
            // Suffixes are appended to the full ROM path, e.g. game.nes gives game.nesjumpIn.txt,
            // overwriting old files. Each counter array is written as text lines of hex index, two
            // tabs and count, and as raw values in index order.
            using(FileStream fs = new FileStream(nesFile.FileName + "jumpIn.txt", FileMode.Create, FileAccess.Write))
            using (StreamWriter sw = new StreamWriter(fs))
            {
                for(int i = 0; i < cpu.jumpInCount.Length; ++i)
                {
                    sw.WriteLine(String.Format("{0:X4}\t\t{1}", i, cpu.jumpInCount[i]));
                }
            }
            using (FileStream fs = new FileStream(nesFile.FileName + "jumpIn.bin", FileMode.Create, FileAccess.Write))
            using (BinaryWriter bw = new BinaryWriter(fs))
            {
                for (int i = 0; i < cpu.jumpInCount.Length; ++i)
                {
                    bw.Write(cpu.jumpInCount[i]);
                }
            }
            using (FileStream fs = new FileStream(nesFile.FileName + "executeCount.txt", FileMode.Create, FileAccess.Write))
            using (StreamWriter sw = new StreamWriter(fs))
            {
                for (int i = 0; i < cpu.executeCount.Length; ++i)
                {
                    sw.WriteLine(String.Format("{0:X4}\t\t{1}", i, cpu.executeCount[i]));
                }
            }
            using (FileStream fs = new FileStream(nesFile.FileName + "executeCount.bin", FileMode.Create, FileAccess.Write))
            using (BinaryWriter bw = new BinaryWriter(fs))
            {
                for (int i = 0; i < cpu.executeCount.Length; ++i)
                {
                    bw.Write(cpu.executeCount[i]);
                }
            }
            using (FileStream fs = new FileStream(nesFile.FileName + "Summry.txt", FileMode.Create, FileAccess.Write))
            using (StreamWriter sw = new StreamWriter(fs))
            {
                long totalClock = Summary.EmulationExecuteClock + Summary.TranslationExecuteClock;
                // The percentage lines are skipped when both clocks are zero, avoiding a division
                // by zero.
                if(totalClock != 0)
                {
                    sw.WriteLine("total clock=" + totalClock);
                    sw.WriteLine("emulation execute clock=" + Summary.EmulationExecuteClock);
                    sw.WriteLine("translation execute clock=" + Summary.TranslationExecuteClock);
                    sw.WriteLine("emulation execute clock%=" + (Summary.EmulationExecuteClock) / (double)totalClock * 100);
                    sw.WriteLine("translation execute clock%=" + (Summary.TranslationExecuteClock) / (double)totalClock * 100);
                }
                sw.WriteLine("total flame count=" + Summary.FrameCount);
                // Ticks divided by Stopwatch.Frequency give seconds, times 1000 for milliseconds,
                // over frames; e.g. 2 s over 120 frames prints 16.666667.
                sw.WriteLine("1flame avg CPU time[ms]=" + ((Summary.stopwatchCPU.ElapsedTicks / ((double)Stopwatch.Frequency)) * 1000 / Summary.FrameCount).ToString("F6"));
                sw.WriteLine("1flame avg PPU time[ms]=" + ((Summary.stopwatchPPU.ElapsedTicks / ((double)Stopwatch.Frequency)) * 1000 / Summary.FrameCount).ToString("F6"));
            }
        }
    }
}
