/*
 * Records one scoring occurrence with its position, type, variant, points, combo and timestamps,
 * and flattens itself into a delimited string.
 */
using System;
using System.Globalization;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class DataScoreEvent
{
	public Vector3 position;

	public string type;

	public string variant;

	public string typeVariant;

	public int points;

	public int combo;

	public float levelTime;

	public float gameTime;

	public string id;

	public DataScoreEvent(string type, string variant, int points, int combo, Vector3 position, float levelTime, float gameTime, string id)
	{
		this.position = Vector3.zero;
		this.type = string.Empty;
		this.variant = string.Empty;
		this.typeVariant = string.Empty;
		this.id = string.Empty;
		this.position = position;
		this.type = type;
		this.variant = variant;
		this.points = points;
		this.combo = combo;
		this.levelTime = levelTime;
		this.gameTime = gameTime;
		this.id = id;
		// Combined key used by DataScores.byTypeAndVariant; type "kill" and variant "head" give
		// "kill-head".
		this.typeVariant = string.Format("{0}-{1}", type, variant);
	}

	/// <summary>
	/// Joins ten fields with "**" in the order x, y, z, type, variant, points, combo, levelTime,
	/// gameTime, id. Invariant culture keeps the decimal point a dot in every locale.
	/// </summary>
	public override string ToString()
	{
		NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
		return this.position.x.ToString(format) + "**"
			+ this.position.y.ToString(format) + "**"
			+ this.position.z.ToString(format) + "**"
			+ this.type + "**"
			+ this.variant + "**"
			+ this.points.ToString(format) + "**"
			+ this.combo.ToString(format) + "**"
			+ this.levelTime.ToString(format) + "**"
			+ this.gameTime.ToString(format) + "**"
			+ this.id;
	}
}
