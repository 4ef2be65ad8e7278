/*
 * Three player movement states: moving left (0), moving right, and idle.
 */
using UnityEngine;

public enum PlayerState {
	movingLeft = 0,
	movingRight,
	Idle
}
