/*
 * Callback signature for value-change notifications that receives the affected IUIObject as its
 * only argument.
 */
using UnityEngine;

	public delegate void EZValueChangedDelegate( IUIObject obj );
