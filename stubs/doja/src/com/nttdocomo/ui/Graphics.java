// Stand-in for the DoJa 5.1 class com.nttdocomo.ui.Graphics (the iappli
// Development Kit can't be had): setRGBPixels into the launcher's screen
// image, pixels as 0xRRGGBB, clipped to the screen.
package com.nttdocomo.ui;

import java.awt.image.BufferedImage;

public class Graphics
{
	private final BufferedImage image;

	Graphics(BufferedImage image)
	{
		this.image = image;
	}

	public void setRGBPixels(int x, int y, int width, int height, int[] pixels, int off)
	{
		for (int j = 0; j < height; j++) {
			int py = y + j;
			if (py < 0 || py >= image.getHeight()) {
				continue;
			}
			for (int i = 0; i < width; i++) {
				int px = x + i;
				if (px < 0 || px >= image.getWidth()) {
					continue;
				}
				image.setRGB(px, py, pixels[off + j * width + i] & 0xFFFFFF);
			}
		}
	}
}
