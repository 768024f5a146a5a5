using UnityEngine;
using System.Collections;

// The player's car. It follows the track's direction as the input says, with the selected car's stored top speed, 0-60 time
// and weight (the garage's upgrades count); steering moves it across the road, the dirt beyond the asphalt slows it, the
// barriers hold it and a hard hit crashes it. Its racer's position is the laps done plus the lap's fraction.
[System.Serializable]
public class Car : MonoBehaviour
{
	public const float kph = 2.33f * 1.609f;	// the speedometer's kph in a unit a second (Dashboard)

	public RaceTracker racer;
	public PickupController pickups;
	public float topSpeed, acceleration, braking, boost;	// units a second (a second squared)
	public float distance, side, speed;	// along the track from the line, right of its centre line, forward
	public float steerRate = 0.1f, dirtSpeed = 0.5f, crashSpeed = 40;
	bool atBarrier;

	public Vector3 relativeVelocity { get { return rigidbody ? transform.InverseTransformDirection(rigidbody.velocity) : Vector3.zero; } }

	public virtual void Start()
	{
		int car = PlayerPrefs.GetInt("CarSelected");
		topSpeed = PlayerPrefs.GetInt("TopSpeed" + car) / kph;
		acceleration = 96.56f / kph / PlayerPrefs.GetFloat("Accel" + car);	// 0-60 mph in that many seconds
		braking = 25000f / PlayerPrefs.GetInt("Weight" + car);
		Move(0);
	}

	public virtual void FixedUpdate()
	{
		PlayerInput input = GameDirector.use.playerInput;
		bool drive = GameDirector.raceActive && input;
		float dt = Time.deltaTime, steer = drive ? Mathf.Clamp(input.GetSteering(), -1, 1) : 0;
		if (drive && input.PowerupDown() && pickups && pickups.boost > 0)
		{
			StartCoroutine(Boost(pickups.boost * topSpeed / 4));
			pickups.boost = 0;
		}
		float limit = topSpeed + boost;
		TrackPoint point = GameDirector.use.PointAt(distance);
		if (Mathf.Abs(side) > (point.left - point.center).magnitude) limit *= dirtSpeed;
		if (!drive) speed = Mathf.MoveTowards(speed, 0, braking * dt);
		else if (speed > limit) speed = Mathf.MoveTowards(speed, limit, braking * dt);
		else speed = Mathf.Clamp(speed + (input.GetAcceleration() * acceleration - input.GetBraking() * braking - 1) * dt, 0, limit);
		side += steer * Mathf.Min(speed, 60) * steerRate * dt;

		// The barriers stand at the track's far left and far right.
		float wall = side < 0 ? (point.farLeft - point.center).magnitude : (point.farRight - point.center).magnitude;
		bool hit = Mathf.Abs(side) >= wall;
		if (hit) side = Mathf.Sign(side) * wall;
		if (hit && !atBarrier && speed > crashSpeed)
		{
			speed = 0;
			new MessageCarCrashed(this);
		}
		atBarrier = hit;
		Move(dt);
	}

	// Moves the car along the track by its speed and puts it there, facing the track's direction.
	void Move(float dt)
	{
		distance += speed * dt;
		Vector3 from = transform.position;
		transform.position = GameDirector.use.OnTrack(distance, side);
		transform.rotation = Quaternion.LookRotation(GameDirector.use.PointAt(distance).tangent);
		if (rigidbody && dt > 0) rigidbody.velocity = (transform.position - from) / dt;
		racer.position = distance / GameDirector.use.trackLength;
	}

	public virtual IEnumerator ApplyBoost(BoostMarker marker) { return Boost(marker.power / kph); }

	// A boost: that much more speed, and as much more allowed, for two seconds.
	IEnumerator Boost(float extra)
	{
		boost += extra;
		speed += extra;
		yield return new WaitForSeconds(2);
		boost -= extra;
	}
}
