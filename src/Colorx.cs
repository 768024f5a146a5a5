/*
 * Holds a shared brown colour constant that Unity's Color type lacks.
 */
using UnityEngine;
using System;

[Serializable]
public class Colorx {
	[NonSerialized]
	public static Color brown = new Color(0.57f, 0.35f, 0.12f, 1f);
}
