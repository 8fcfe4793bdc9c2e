/*
 * Two shared button tints, yellow and green, given as RGB fractions.
 */
using UnityEngine;

public static class ButtonColor {
	public static readonly Color Yellow = new Color(1f, 200f / 255f, 0f);
	public static readonly Color Green = new Color(40f / 255f, 200f / 255f, 70f / 255f);
}
