/*
 * Lists the kinds of element a map can contain.
 */
using UnityEngine;

public enum MapElement {
	/// <summary>
	/// None is zero, the enum's default value.
	/// </summary>
	None,
	Sheep,
	VirusSheep,
	Wall,
	Internet,
	Hub,
	AntivirusHub,
	WiFi
}
