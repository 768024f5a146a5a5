/*
 * Lays out pickups along the track in seeded runs. CalculatePositions walks the GeneratePath
 * points from index 15, placing groups of pickups skipOn points apart that drift sideways, with a
 * longer random gap between groups. SpawnPickups then instantiates the prefab at each stored
 * position. Reseeding from the track seed on every call gives the same layout each time.
 */
using UnityEngine;

[System.Serializable]
public class GeneratePickups : MonoBehaviour
{
		public Pickup prefabPickup;
		public float randomDirection = 0.2f;
		public int countLow = 3;
		public int countHigh = 6;
		public int skipOn = 4;
		public int skipLow = 10;
		public int skipHigh = 15;
		public float clampSlide = 0.2f;
		
		public DataPickup[] pickups;
		
		private System.Random rand;
		
		public void Generate()
		{
			this.CalculatePositions();
			this.SpawnPickups();
		}
		
		public void SpawnPickups()
		{
			foreach (DataPickup data in pickups)
			{
				Pickup clone = (Pickup)Instantiate(prefabPickup, data.position, Quaternion.identity);
				clone.transform.parent = this.transform;
				clone.MakeVisible();
			}
		}
		
		public void CalculatePositions()
		{		
			rand = new System.Random(GameDirector.use.bridge.track.seed);
			
			GeneratePath path = (GeneratePath)FindObjectOfType(typeof(GeneratePath));
			
			if (!path) return;
			
			if (path.points == null || path.points.Length == 0) return;
			
			UnityScript.Lang.Array list = new UnityScript.Lang.Array();
			
			bool hasRandom = false;
			float direction = 0.5f;
			float slide = 0;
			float slideAmt = 0;
			
			int randomCount = 0;
			int randomMax = 0;
			
			for (int i = 15; i < path.points.Length; )
			{
				//Get new directions
				if (!hasRandom)
				{
					hasRandom = true;
					direction += this.PseudoRandom(-randomDirection, randomDirection);
					slide = this.PseudoRandom(-randomDirection, randomDirection);
					slideAmt = this.PseudoRandom(0.8f, 1.1f);
					// The cast truncates, so 3..6 yields 3, 4 or 5 pickups per group.
					randomMax = (int)this.PseudoRandom(countLow, countHigh);
					randomCount = 0;
				}
				
				DataPickup data = new DataPickup();
				
				list.Add(data);
				
				direction = Mathf.Clamp(direction, clampSlide, 1 - clampSlide);
				
				TrackPoint bit = path.GetPoint(i + 15);
				
				// Signed avgAngle 15 points ahead, remapped from -4..4 to -0.2..0.2, shifts the
				// pickup across the road, where 0 is the left edge and 1 the right.
				float dist = Helpers.RemapRange(Mathf.Sign(bit.angle) * bit.avgAngle, -4, 4, -0.2f, 0.2f);
				
				float newDirection = Mathf.Clamp(direction + dist, clampSlide, 1 - clampSlide);
				
				data.point = path.GetPoint(i);
				data.position = Vector3.Lerp(data.point.left, data.point.right, newDirection);
				
				direction += slide;
				
				// slideAmt between 0.8 and 1.1 makes the drift fade or grow through the group.
				slide *= slideAmt;
				
				randomCount++;
				
				if (randomCount < randomMax)
				{
					i += skipOn;
				}
				else
				{
					hasRandom = false;
					i += (int)PseudoRandom(skipLow, skipHigh);
				}
			}
			
			pickups = (DataPickup[])list.ToBuiltin(typeof(DataPickup));
		}
		
		public float PseudoRandom(float low, float high)
		{
			return((float)(rand.NextDouble() * (high - low) + low));
		}
		
		public void OnDrawGizmos()
		{
			// Recomputes on every draw; without a GeneratePath the previous pickups are kept.
			this.CalculatePositions();
			
			if (pickups == null || pickups.Length == 0) return;
			
			Gizmos.color = Color.yellow;
			
			foreach (DataPickup data in pickups)
			{
				Gizmos.DrawWireSphere(data.position, 1.5f);
			}
		}
}
