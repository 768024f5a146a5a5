// Puts its object's collider(s) in a CollisionGroupManager group while enabled.
using UnityEngine;

[System.Serializable]
public class CollisionGroup : MonoBehaviour
{
	public int typeIndex;
	public bool useChildren;
	private bool started;
	private bool registered;

	// Start: every level object (the manager included) has had Awake
	public virtual void Start()
	{	started = true;	OnEnable();	}
	public virtual void OnEnable()
	{
		if (started && !registered && CollisionGroupManager.instance)
		{	CollisionGroupManager.instance.Register(this);	registered = true;	}
	}
	public virtual void OnDisable()
	{
		if (registered && CollisionGroupManager.instance)	CollisionGroupManager.instance.UnRegister(this);
		registered = false;
	}
}
