/*
 * Declares global enums for ad settings: gender, orientation, horizontal and vertical placement,
 * size and mockup style, each starting at zero.
 */
using UnityEngine;

public enum AdGender {
	UNKNOWN = 0, 
	MALE, 
	FEMALE
}

public enum AdOrientation {
	HORIZONTAL = 0, 
	VERTICAL
}

public enum AdHorizontalPosition {
	CENTER_HORIZONTAL = 0, 
	LEFT, 
	RIGHT
}

public enum AdVerticalPosition {
	CENTER_VERTICAL = 0, 
	TOP, 
	BOTTOM
}

public enum AdSize {
	BANNER = 0, 
	IAB_MRECT, 
	IAB_BANNER, 
	IAB_LEADERBOARD, 
	SMART_BANNER
}

public enum AdMockupStyle {
	DARK = 0, 
	LIGHT
}
