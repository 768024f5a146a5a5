/*
 * Generic contract for a doubly linked list node whose prev and next links are both settable.
 */
using UnityEngine;

	public interface IEZLinkedListItem<T>
	{
		T prev{ get; set; }
		T next{ get; set; }
	}
