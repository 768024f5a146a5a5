	/// <summary>
	/// Callback signature that receives POINTER_INFO by reference, so a handler's changes reach the
	/// caller's copy.
	/// </summary>
	public delegate void EZInputDelegate( ref POINTER_INFO ptr );
