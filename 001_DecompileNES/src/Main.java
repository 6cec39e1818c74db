// Main: the iappli (the jam's AppClass). Loads the ROM, shows the canvas and
// runs the NES frame by frame as FCC's FormMain.Render does (113 clocks a
// line, 262 lines a frame), about 60 frames a second.
import com.nttdocomo.ui.Canvas;
import com.nttdocomo.ui.Display;
import com.nttdocomo.ui.Graphics;
import com.nttdocomo.ui.IApplication;

public class Main extends IApplication implements Runnable
{
	private static final int CYCLES_PER_LINE = 113;

	private NES nes;
	private MainCanvas canvas;

	public void start()
	{
		NESFile nesFile = new NESFile();
		NES.LoadRom(nesFile);
		nes = new NES(nesFile);
		canvas = new MainCanvas(nes.ppu.buffer);
		Display.setCurrent(canvas);
		new Thread(this).start();
	}

	// the frame loop, paced as FCC's Program.Main paces FormMain.Render
	public void run()
	{
		double previousTime = System.currentTimeMillis();
		double frameRate = 1000.0 / 60.0;
		while (true) {
			double now = System.currentTimeMillis();
			if (now >= previousTime) {
				Render();
				previousTime += frameRate;
			} else {
				try {
					Thread.sleep((long) ((previousTime - now) / 2));
				} catch (InterruptedException e) {
					return;
				}
			}
		}
	}

	// one frame, as FormMain.Render
	private void Render()
	{
		// the pad
		nes.pad.SetKeyState(canvas.getKeypadState());
		// the CPU
		int line = 0;
		for (; line < 8; line++) {
			nes.CLK += CYCLES_PER_LINE;
			nes.ExecuteFast();
		}
		nes.ppu.ClearVBlank();
		for (; line < 232; line++) {
			if (line == 30) {
				nes.ppu.SetSpriteZeroHit();
			}
			nes.CLK += CYCLES_PER_LINE;
			nes.ExecuteFast();
		}
		nes.ppu.SetVBlank();
		nes.ppu.ClearSpriteZeroHit();
		for (; line < 262; line++) {
			nes.CLK += CYCLES_PER_LINE;
			nes.ExecuteFast();
		}
		// the picture
		nes.ppu.Render();
		canvas.repaint();
	}
}

// paints the PPU's picture (256 wide, the first 240 rows) at (0,0), unscaled
class MainCanvas extends Canvas
{
	private final int[] pixels;

	MainCanvas(int[] pixels)
	{
		this.pixels = pixels;
	}

	public void paint(Graphics g)
	{
		g.setRGBPixels(0, 0, 256, 240, pixels, 0);
	}
}
