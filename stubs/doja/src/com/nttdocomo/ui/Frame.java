// Stand-in for the DoJa 5.1 class com.nttdocomo.ui.Frame (the iappli
// Development Kit can't be had): a screen that Display.setCurrent shows.
package com.nttdocomo.ui;

public abstract class Frame
{
}
