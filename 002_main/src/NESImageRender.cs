/*
 * Produces thumbnails without a window: the constructor loads a ROM into one CPU with its own PAD,
 * and GetScreenCapture runs a given number of frames, renders once and saves two scaled GIFs.
 */
using System.Drawing;

namespace FCC
{
    public class NESImageRender
    {
        NESFile nesFile;
        CPU cpu;
        PAD pad;
        const int CYCLES_PER_LINE = 113;

        public NESImageRender(string nesFileName)
        {
            nesFile = new NESFile();
            nesFile.Load(nesFileName);
            pad = new PAD();
            cpu = new CPU(pad, nesFile);
        }

        public void GetScreenCapture(string fileNameWithoutExt, int frameCount)
        {
            // Each frame uses the same 262-line, 113-cycle timing and the same VBlank and
            // sprite-zero flag points as FormMain.Render.
            for (int i = 0; i < frameCount; ++i)
            {
                int line = 0;
                for (; line < 8; line++)
                {
                    this.cpu.Clk += CYCLES_PER_LINE;
                    this.cpu.ExecuteFast();
                }
                this.cpu.ClearVBlank();
                for (; line < 232; line++)
                {
                    if (line == 30)
                    {
                        this.cpu.SetSpriteZeroHit();
                    }
                    this.cpu.Clk += CYCLES_PER_LINE;
                    this.cpu.ExecuteFast();
                }
                this.cpu.SetVBlank();
                this.cpu.ClearSpriteZeroHit();
                for (; line < 262; line++)
                {
                    this.cpu.Clk += CYCLES_PER_LINE;
                    this.cpu.ExecuteFast();
                }
            }
            // Rendering happens once after the loop, so only the final state is drawn; with
            // frameCount 0 the CPU is not stepped at all.
            cpu.Render();
            // for the dancing wave cpu
            Bitmap src = this.cpu.Bitmap;
            for (int i = 1; i <= 2; ++i)
            {
                int size = 48 * i;
                Bitmap dst = new Bitmap(size, size);
                Graphics g = Graphics.FromImage(dst);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(src, 0, 0, size, size);
                // Names are fileNameWithoutExt followed by 1 for 48x48 or 2 for 96x96, then .gif.
                dst.Save(fileNameWithoutExt + i + ".gif", System.Drawing.Imaging.ImageFormat.Gif);
                g.Dispose();
                dst.Dispose();
            }
        }
    }
}
