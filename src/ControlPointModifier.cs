/*
 * Drags a path node with the mouse. A press raycasts up to 10 units from this object's camera and
 * swaps the hit object's shared material for a highlight. While the button is held, the object
 * moves to the point 7 units down the cursor ray, flattened to y = 0. Release restores the
 * material, and AR mode suspends all of this.
 */
using UnityEngine;

public class ControlPointModifier : MonoBehaviour {

	private Color oldColor = new Color(1, 1, 1, 1);
	private bool modifyingTarget = false;
	private Transform target;
	private Material pathSelect;
	private Material lastMat;
	
	public Ray ray;
	public RaycastHit hit;

	void Start () {
		
		pathSelect = (Material)Resources.Load("TrackEditor/Materials/PathPoint_Selected");
	}
	
	void Update () {
		if (TrackEditorManager.Instance.inARMode()) return;
		
		if (!Input.GetMouseButton(0)){
			modifyingTarget = false;
			
			if (target != null) {
				
				target.gameObject.renderer.sharedMaterial = lastMat;
				
			}
			
			target = null;
			
			return;
		}
		
		ray = camera.ScreenPointToRay( Input.mousePosition );
	
		if (Input.GetMouseButtonDown(0)) {
			if (Physics.Raycast(ray,out hit,10)) {
				target = hit.transform;
				
				// Saved so that releasing the button can restore the node's own material.
				lastMat =target.gameObject.renderer.sharedMaterial;
				
				target.gameObject.renderer.sharedMaterial = pathSelect;
			}
			
			modifyingTarget = true;
		}

		if (target != null)
        {
			Vector3 pos = ray.GetPoint(7);
			pos.y = 0;
			target.position = pos;
		}
	}
}
