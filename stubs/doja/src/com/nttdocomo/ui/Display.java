// Stand-in for the DoJa 5.1 class com.nttdocomo.ui.Display (the iappli
// Development Kit can't be had): the key codes (bit numbers of
// Canvas.getKeypadState()) and setCurrent.
package com.nttdocomo.ui;

public class Display
{
	public static final int KEY_0 = 0x00;
	public static final int KEY_1 = 0x01;
	public static final int KEY_2 = 0x02;
	public static final int KEY_3 = 0x03;
	public static final int KEY_4 = 0x04;
	public static final int KEY_5 = 0x05;
	public static final int KEY_6 = 0x06;
	public static final int KEY_7 = 0x07;
	public static final int KEY_8 = 0x08;
	public static final int KEY_9 = 0x09;
	public static final int KEY_ASTERISK = 0x0A;
	public static final int KEY_POUND = 0x0B;
	public static final int KEY_LEFT = 0x10;
	public static final int KEY_UP = 0x11;
	public static final int KEY_RIGHT = 0x12;
	public static final int KEY_DOWN = 0x13;
	public static final int KEY_SELECT = 0x14;
	public static final int KEY_SOFT1 = 0x15;
	public static final int KEY_SOFT2 = 0x16;

	// the frame on the screen
	static Frame current;

	public static void setCurrent(Frame frame)
	{
		current = frame;
	}
}
