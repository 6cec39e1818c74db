// pad: the NES pad of the iappli runtime, ported from FCC's pad.cs
// (002_main/src/pad.cs). Its eight buttons, in pad.cs's order, come from
// the DoJa keypad state (Canvas.getKeypadState()):
//   A      - KEY_SELECT (the centre key)
//   B      - KEY_0
//   Select - KEY_ASTERISK (*)
//   Start  - KEY_POUND (#)
//   Up, Down, Left, Right - KEY_UP, KEY_DOWN, KEY_LEFT, KEY_RIGHT
import com.nttdocomo.ui.Display;

public class pad
{
	private static final int[] keys = {
		Display.KEY_SELECT,		// A
		Display.KEY_0,			// B
		Display.KEY_ASTERISK,	// Select
		Display.KEY_POUND,		// Start
		Display.KEY_UP,			// Up
		Display.KEY_DOWN,		// Down
		Display.KEY_LEFT,		// Left
		Display.KEY_RIGHT		// Right
	};

	private final boolean[] keyState = new boolean[8];
	private int readCountPad1;
	private int readCountPad2;
	private int resetCount;

	// keypadState: one bit (1 << Display.KEY_xxx) for each key held
	public void SetKeyState(int keypadState)
	{
		for (int i = 0; i < 8; i++) {
			keyState[i] = (keypadState & (1 << keys[i])) != 0;
		}
	}

	public int GetPad1()
	{
		int value = 0;
		if (keyState[readCountPad1]) {
			value = 0x41;
		}
		++readCountPad1;
		if (readCountPad1 > 7) {
			readCountPad1 = 0;
		}
		return value;
	}

	public void SetPad1(int value)
	{
		if (value == 1) {
			this.resetCount = 1;
		} else if (value == 0 && this.resetCount == 1) {
			this.readCountPad1 = 0;
			this.readCountPad2 = 0;
		}
	}

	public int GetPad2()
	{
		int value = 0;
		if (keyState[readCountPad2]) {
			value = 0x41;
		}
		++readCountPad2;
		if (readCountPad2 > 7) {
			readCountPad2 = 0;
		}
		return value;
	}
}
