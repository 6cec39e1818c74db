// Launcher: does the phone's part for a jar built by TRS, with the DoJa 5.1
// stand-in classes (stubs/doja/src/com/nttdocomo). Not part of DoJa.
//
//   java -cp stubs/doja/lib/profile/DoJa-5.1/doja_classes.zip launcher.Launcher \
//        APP.jam FRAMES OUT.png [KEYS]
//
// Reads the jam (AppClass, PackageURL, DrawArea; 240x240 when it has none),
// loads AppClass from the jar beside the jam, holds KEYS from the start
// (comma-separated DoJa key names: UP, DOWN, LEFT, RIGHT, SELECT,
// ASTERISK, POUND, 0), calls start(), and when the app has called
// Canvas.repaint() FRAMES times writes the screen (DrawArea pixels) to
// OUT.png and exits 0 (FRAMES >= 1). Exits 1 on an error, an uncaught one
// in any thread too.
package launcher;

import java.awt.image.BufferedImage;
import java.io.File;
import java.io.IOException;
import java.net.URL;
import java.net.URLClassLoader;
import java.nio.file.Files;
import java.util.HashMap;
import java.util.Map;
import javax.imageio.ImageIO;

import com.nttdocomo.ui.Display;
import com.nttdocomo.ui.IApplication;

public final class Launcher
{
	private static BufferedImage screen;
	private static int keypadState;
	private static int frames;
	private static int frameCount;
	private static File png;

	public static void main(String[] args) throws Exception
	{
		if (args.length < 3 || args.length > 4) {
			System.err.println("usage: launcher.Launcher APP.jam FRAMES OUT.png [KEY,KEY...]");
			System.exit(2);
		}
		System.setProperty("java.awt.headless", "true");
		Thread.setDefaultUncaughtExceptionHandler(new Thread.UncaughtExceptionHandler() {
			public void uncaughtException(Thread t, Throwable e) {
				e.printStackTrace();
				System.exit(1);
			}
		});

		File jam = new File(args[0]).getAbsoluteFile();
		frameCount = Integer.parseInt(args[1]);
		png = new File(args[2]);
		if (args.length == 4) {
			for (String name : args[3].split(",")) {
				if (name.trim().length() > 0) {
					keypadState |= 1 << keyCode(name.trim());
				}
			}
		}

		Map<String, String> props = readJam(jam);
		String appClass = props.get("AppClass");
		String packageURL = props.get("PackageURL");
		int width = 240;
		int height = 240;
		String drawArea = props.get("DrawArea");
		if (drawArea != null && drawArea.length() > 0) {
			String[] wh = drawArea.toLowerCase().split("x");
			width = Integer.parseInt(wh[0].trim());
			height = Integer.parseInt(wh[1].trim());
		}
		screen = new BufferedImage(width, height, BufferedImage.TYPE_INT_RGB);

		File jar = new File(jam.getParentFile(), packageURL);
		URLClassLoader loader = new URLClassLoader(new URL[] { jar.toURI().toURL() },
				Launcher.class.getClassLoader());
		IApplication app = (IApplication) Class.forName(appClass, true, loader)
				.getDeclaredConstructor().newInstance();
		app.start();
	}

	// the screen that Canvas.repaint() paints into
	public static BufferedImage screen()
	{
		return screen;
	}

	// the keys held: one bit (1 << Display.KEY_xxx) each
	public static int keypadState()
	{
		return keypadState;
	}

	// called by Canvas.repaint() after painting: a frame
	public static synchronized void frameShown()
	{
		frames++;
		if (frames >= frameCount) {
			try {
				ImageIO.write(screen, "png", png);
			} catch (IOException e) {
				e.printStackTrace();
				System.exit(1);
			}
			System.exit(0);
		}
	}

	private static int keyCode(String name) throws Exception
	{
		String field = name.toUpperCase();
		if (!field.startsWith("KEY_")) {
			field = "KEY_" + field;
		}
		try {
			return Display.class.getField(field).getInt(null);
		} catch (NoSuchFieldException e) {
			throw new IllegalArgumentException("unknown key: " + name);
		}
	}

	// "Name = Value" lines; the jam is Shift_JIS, the keys read here are ASCII
	private static Map<String, String> readJam(File jam) throws IOException
	{
		byte[] bytes = Files.readAllBytes(jam.toPath());
		Map<String, String> props = new HashMap<String, String>();
		for (String line : new String(bytes, "ISO-8859-1").split("\r?\n")) {
			int eq = line.indexOf('=');
			if (eq > 0) {
				props.put(line.substring(0, eq).trim(), line.substring(eq + 1).trim());
			}
		}
		return props;
	}
}
