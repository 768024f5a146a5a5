/*
 * Serializable plain data for a named score bonus: display text, description and point value.
 */
using System;

[Serializable]
public class DataScoreBonus
{
	public string name;

	public string display;

	public string description;

	public int points;
}
