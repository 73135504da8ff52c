using UnityEngine;

public class Utils {
	// A length given in 1024x768 pixels, scaled to the current screen.
	public static float getX(float x)
	{
		return x * Screen.width / 1024f;
	}
	
	public static float getY(float y)
	{
		return y * Screen.height / 768f;
	}
}
