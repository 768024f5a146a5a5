/*
 * A callback taking EZDragDropParams, plus the ordered stages of a drag-and-drop event.
 */
using UnityEngine;

	public delegate void EZDragDropDelegate( EZDragDropParams parms );
	public enum EZDragDropEvent
	{
		Begin,
		Update,
		DragEnter,
		DragExit,
		Cancelled,
		CancelDone,
		Dropped
	}
