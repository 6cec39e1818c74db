// Stand-in for the DoJa 5.1 class com.nttdocomo.ui.Display (the iappli
// Development Kit can't be had): the key codes (bit numbers of
// Canvas.getKeypadState()) and setCurrent.
package com.nttdocomo.ui;

public class Display
{
	public static final int KEY_0 = 0x00;
	public static final int KEY_ASTERISK = 0x0A;
	public static final int KEY_POUND = 0x0B;
	public static final int KEY_LEFT = 0x10;
	public static final int KEY_UP = 0x11;
	public static final int KEY_RIGHT = 0x12;
	public static final int KEY_DOWN = 0x13;
	public static final int KEY_SELECT = 0x14;

	// the frame on the screen
	static Frame current;

	public static void setCurrent(Frame frame)
	{
		current = frame;
	}
}
