using UnityEngine;


[System.Serializable]
public class Messager : MonoBehaviour
{

	// specify which gameObject has the method that you wanna Invoke.
	public GameObject GameObjectWithScript;
	// specify which method in your object script you would like to invoke from OnEnable.
	public string MethodToInvoke;
	// specify the float in seconds to delay the method from occuring.
	public float Delay = 0;



	public virtual void OnEnable()
	{
		// RunMethod is found by name, so renaming it breaks this call. It runs again each time the
		// object is re-enabled.
		Invoke("RunMethod", Delay);
	}

	//when the object is enabled, this method is called.
	public virtual void RunMethod()
	{

		//send message directly to a specified game object.
		GameObjectWithScript.SendMessage(MethodToInvoke);

	}

	public virtual void Main()
	{

	}

}
