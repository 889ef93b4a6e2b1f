using UnityEngine;

// The menus were laid out on a 1920 by 1080 screen. These give the largest area of that shape that
// fits the screen, centred, and the offsets of its top left corner.
public class RatioSetter {
	
	const int originalW = 1920;
	const int originalH = 1080;
	
	// true when the screen is wider than the original shape (the area then fills the height)
	static bool wide {
		get { return Screen.width * originalH > Screen.height * originalW; }
	}
	
	public static int screenWidth {
		get { return wide ? Screen.height * originalW / originalH : Screen.width; }
	}
	
	public static int screenHeight {
		get { return wide ? Screen.height : Screen.width * originalH / originalW; }
	}
	
	public static float xOffset {
		get { return (Screen.width - screenWidth) / 2f; }
	}
	
	public static float yOffset {
		get { return (Screen.height - screenHeight) / 2f; }
	}
}
