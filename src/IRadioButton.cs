/*
 * Contract for a radio button that exposes a settable boolean Value and a settable name.
 */
using UnityEngine;

public interface IRadioButton
{
	// Properties
	bool Value { get; set; }
	string name { get; set; }
}
