// Stand-in for the DoJa 5.1 class com.nttdocomo.ui.Canvas (the iappli
// Development Kit can't be had). repaint() paints at once, into the
// launcher's screen image when this canvas is the current frame, and counts
// a frame; getKeypadState() gives the keys the launcher holds.
package com.nttdocomo.ui;

import launcher.Launcher;

public abstract class Canvas extends Frame
{
	public abstract void paint(Graphics g);

	public void repaint()
	{
		if (Display.current == this) {
			paint(new Graphics(Launcher.screen()));
		}
		Launcher.frameShown();
	}

	// one bit (1 << Display.KEY_xxx) for each key held
	public int getKeypadState()
	{
		return Launcher.keypadState();
	}
}
