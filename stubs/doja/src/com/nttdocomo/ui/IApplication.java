// Stand-in for the DoJa 5.1 class com.nttdocomo.ui.IApplication (the
// iappli Development Kit can't be had): only what the iappli runtime uses.
// The launcher (launcher.Launcher) creates the jam's AppClass and calls start().
package com.nttdocomo.ui;

public abstract class IApplication
{
	public abstract void start();
}
