/*
 * Commit callback taking an IKeyFocusable, plus a struct that bundles on-screen keyboard settings:
 * a TouchScreenKeyboardType, five flags and an insert integer.
 */
using UnityEngine;

	public delegate void EZKeyboardCommitDelegate( IKeyFocusable control );

	public struct KEYBOARD_INFO
	{
		public TouchScreenKeyboardType	type;
		public bool			autoCorrect;
		public bool			multiline;
		public bool			secure;
		public bool			alert;
		public bool			hideInput;
		public int			insert;
	}
