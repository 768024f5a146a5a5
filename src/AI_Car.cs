/*
 * Replays a recorded ghost car along timed points. Awake parses the assigned text asset into
 * DataGhost, and Start puts the object on the first point and detaches the visible car. Each
 * frame, Update scales the race clock by speedModifier and moves index i forward to the next
 * point. It then places the car between that point and the one before it, turning the tires and
 * the body. At the last point the car is hidden, this component disables itself, and
 * GameDirector.PolePosition goes up.
 */
using UnityEngine;

[System.Serializable]
public class AI_Car : MonoBehaviour
{
	// Assigned
	public DataGhost data;
	public Transform car;
	public float speedModifier = .9f;

	// Data
    private int i;
    private float remainder;
    private Transform transformC;
    private bool isFirst = true;

	// Set in save
	public string fileName;
	public TextAsset file;

	// Visuals
	public Transform[] tires;
	public GameObject shadow;

	// Get start difficulty
	private float time;
	private bool hit;
	private Vector3 oldPos;



	#region Setup
	public void Awake()
    {
		transformC = transform;
		// The file must be assigned before Awake, since its text is parsed here and replaces
		// whatever data was set in the inspector.
		data = new DataGhost(file.text);
	}

	public void Start()
	{
		transformC.position = data.points[0].position;

		// Initialize tires
		int count = 0;
		foreach(Transform t in tires) count++;

		// Unparent
		car.parent = null;
	}
	#endregion

	#region Race
	public void Update()
	{
		time =  GameDirector.use.raceTime * speedModifier;

		// Find data points:
		while(i < data.points.Length - 1 && data.points[i].raceTime < time) i++;

		// Hit the end?
		if(i >= data.points.Length - 1)
		{
			// Hide car
			car.gameObject.SetActiveRecursively(false);
			shadow.active = false;

			// Disabling stops further Updates, so each car increments PolePosition once.
			enabled = false;
			GameDirector.PolePosition++;
			print("POLE POSITION: " + GameDirector.PolePosition);

		}
		else
		{
			// Point in range?
			if(i < data.points.Length && i > 0)
			{
				// Lerp between data points
				remainder = Helpers.PercentInRange(time, data.points[i - 1].raceTime, data.points[i].raceTime);
				transformC.position = Vector3.Lerp(data.points[i - 1].position, data.points[i].position, remainder);
				// The detached visible car eases toward the exact replay position at a rate of 10
				// × deltaTime instead of snapping to it.
				car.position = Vector3.Lerp(car.position, transformC.position, Time.deltaTime * 10);
				
				// Rotate tires
				foreach(Transform t in tires)
				{
					// Tire spin comes from the segment fraction, so it starts again at each new
					// point.
					float tireAngle = remainder * 360;
					t.localEulerAngles = new Vector3(tireAngle, t.localEulerAngles.y, t.localEulerAngles.z);
				}

				Quaternion now = car.rotation;

				// Look
				car.LookAt(data.points[i].position);

				// Rotation
				if(!isFirst) car.rotation = Quaternion.Slerp(now, car.rotation, 10 * Time.deltaTime);

				// No longer first
				isFirst = false;
			}

			oldPos = car.position;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
		}
	}
	#endregion

	#region Other
	/// <summary>
	/// Scans from index 1 to the first point whose racePosition is not below position, or to the
	/// last point, and interpolates that segment's times; with positions 0, 10, 20 and times 0, 2,
	/// 5, position 15 picks i = 2, and r = 0.5 gives 3.5.
	/// </summary>
	public float GetTimeForPosition(float position)
	{
		// Point index
		int i = 1;
		for(; i < data.points.Length - 1 && data.points[i].racePosition < position; i++)
		{ }
		
		// Remainder
		float r = Helpers.PercentInRange(position, data.points[i - 1].racePosition, data.points[i].racePosition);
		
		// Return
		return Mathf.Lerp(data.points[i - 1].raceTime, data.points[i].raceTime, r);
	}
	
	#endregion
}
