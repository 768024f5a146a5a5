/*
 * Builds the scenery around the track from the track's seed. Generate clears earlier props and
 * creates one System.Random. It then runs checkpoints, mountains, pass props and fill in a fixed
 * order. Every random choice goes through PseudoRandom on that one generator, so changing the
 * order or the number of draws changes all later placements for the same seed. Placed props are
 * stored in liveProps, and their clearance colliders are destroyed at the end, so clearances only
 * affect the overlap checks made during generation. Placement rejects spots that overlap other
 * props on a layer mask or that a downward sphere cast finds near the track.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GenerateProps : MonoBehaviour
{
    public Transform deleteOnStart;
    public LayerMask layerProps;
    public LayerMask layerFill;
    public LayerMask layerTrack;

    // Set in Data
    public TrackProp checkpoint;
    public TrackProp[] mountains;
    public DataPropFill[] fills;
    public int fillAttempts = 250;
    public int fillMax = 50;
    public DataPropPass[] passes;
    
    // Objects
    private System.Random rand;
    private GeneratePath path;
    private List<TrackProp> liveProps = new List<TrackProp>();

    #region Props
    public void Generate()
    {
        // Remove objects
        if(deleteOnStart) Destroy(deleteOnStart.gameObject);
        // DestroyImmediate removes old props at once, so they cannot block the overlap checks that
        // follow.
        DestroyProps();

        // Get random number
        rand = new System.Random(GameDirector.use.bridge.track.seed);

        // Get path
        path = GameDirector.use.path;
        
        // Place checkpoints
        CheckPoints();

        // Mountains
        Mountains(14);

        // Create props
        Props();

        // Add fill
        Fill();
        
        // Remove clearances
        foreach(TrackProp t in liveProps)
        {
            if(t && t.clearance)
            {
                Destroy(t.clearance.gameObject);
            }
        }
    }

    void CheckPoints()
    {
        for(int i = 0; i < path.checkpoints.Length; i++)
        {
            // Point to spawn at
            Vector3 point = path.checkpoints[i].center;
            point.y = 0;

            // Point to look at
            TrackPoint lookat = path.GetPoint(path.checkpoints[i].index - 1);
            Vector3 l = lookat.center;
            l.y = 0;

            // Spawn
            TrackProp t = (TrackProp)Instantiate(checkpoint, point, Quaternion.identity);
            t.transform.LookAt(l);
            t.transform.parent = transform;
            liveProps.Add(t);
        }
    }

    void Fill()
    {
        // Bounds to fit within
        Bounds area = new Bounds();
        foreach(Vector3 v in path.hull)
        {
            area.Encapsulate(v);
        }
        area.Expand(200f);

        // Attempt to fill
        int count = 0;
        for(int i = 0; i < fillAttempts; i++)
        {
            // Get a prop
            DataPropFill fill = fills[(int)PseudoRandom(0, fills.Length)];
            TrackProp prop = fill.prop;

            // Get a random position
            Vector3 point = new Vector3(PseudoRandom(area.min.x, area.max.x), 0, PseudoRandom(area.min.z, area.max.z));

            // Fill is in filled area
            Collider[] colls = Physics.OverlapSphere(point, prop.radius, layerFill);
            // Any fill-layer collider inside the prop's radius rejects the spot.
            if(colls.Length > 0)
            {
                continue;
            }

            // Near the track
            RaycastHit hit = new RaycastHit();
            // The sphere is cast downward from 5 units above over 10 units; any track hit means
            // the spot is too close to the road.
            if(Physics.SphereCast(point + Vector3.up * 5, prop.radius, Vector3.up * -1, out hit, 10, layerTrack))
            {
                continue;
            }

            // Create
            TrackProp n = (TrackProp)Instantiate(prop, point, Quaternion.identity);
            n.transform.parent = transform;
            liveProps.Add(n);

            // Tweak
            if(fill.randomRotate)
                n.transform.Rotate(Vector3.up * PseudoRandom(0, 360));
            n.transform.localScale = Vector3.one * PseudoRandom(fill.minScale, fill.maxScale);

            // Count
            count++;
            // fillAttempts limits the tries and fillMax limits the successes, so fewer than
            // fillMax props can be placed.
            if(count >= fillMax) return;
        }
    }
    
    void Mountains(int count)
    {
        GameObject g = new GameObject("Static - Mountains");
        g.transform.parent = transform;
        int skip = 0;
        for(int i = 0; i < count; i ++)
        {
            // Edge
            Vector3 edgeA = path.hullSmooth[(i + skip) % path.hullSmooth.Length];
            Vector3 edgeB = path.hullSmooth[(i + 1 + skip) % path.hullSmooth.Length];

            // Get pass
            float add = PseudoRandom(250f, 325f);

            // Get outward vector
            Vector3 outward = Vector3.Cross(edgeA - edgeB, Vector3.up);
            outward.Normalize();

            // Create
            TrackProp t = (TrackProp)Instantiate(GetProp(mountains), edgeA + outward * add, Quaternion.identity);
            t.transform.parent = g.transform;

            // Set height
            t.transform.position = new Vector3(t.transform.position.x, 0, t.transform.position.z);

            // Rotate
            t.transform.LookAt(edgeA);
            // There is a 50% chance of turning the mountain 180°, followed by a turn of up to
            // ±20°.
            if(PseudoRandom(-1, 1) <= 0) t.transform.Rotate(Vector3.up * 180); // Flip
            t.transform.Rotate(Vector3.up * PseudoRandom(-20, 20)); // Random angle

            // Add
            liveProps.Add(t);

            // Update skip
            skip += path.hullSmooth.Length / count;
            skip = (int)(skip + PseudoRandom(-2.9f, 2.9f));
        }

        // Combine
        StaticBatchingUtility.Combine(g);
    }

    void Props()
    {
        // Loop pass objects
        foreach(DataPropPass passOn in passes)
        {
            // Spawn objects
            bool last = false;
            int skip = 0;
            int count = 0;
            GameObject go = null;

            // Create a holder
            go = new GameObject("Static - " + passOn.name);
            go.transform.parent = transform;

            // Loop back track points
            for(int i = 0; i < path.points.Length; i++)
            {
                // Skip points
                if(skip + passOn.interval > i)
                {
                    continue;
                }

                // Get point
                TrackPoint p = path.points[i];

                // Check angle
                if(Mathf.Abs(p.angle) > passOn.maxAngle || Mathf.Abs(p.angle) < passOn.minAngle)
                {
                    continue;
                }

                // Check on
                if(!last)
                {
                    last = PseudoRandom(0, 1) < passOn.chanceOn;
                }
                // Check off
                else
                {
                    last = PseudoRandom(0, 1) > passOn.chanceOff;
                }

                // Check pass
                if(!last)
                {
                    continue;
                }

                // Check side
                int side = PseudoRandom(-1, 1) <= 0 ? -1 : 1;
                // Mathf.Sign returns 1 for 0, so on a straight point Inside picks side 1 and
                // Outside picks side -1.
                if(passOn.turn == PropTurnPosition.Outside) side = (int)Mathf.Sign(p.angle) * -1;
                if(passOn.turn == PropTurnPosition.Inside) side = (int)Mathf.Sign(p.angle);

                // Offset
                float offsetTrack = Vector3.Distance(side <= 0 ? p.right : p.left, side <= 0 ? p.farRight : p.farLeft);

                // Set position
                Vector3 position = p.center + p.side * offsetTrack * side;

                // Obj
                TrackProp prop = GetProp(passOn.props);

                // Check position
                Collider[] colls = Physics.OverlapSphere(position, prop.radius, layerProps);
                if(colls.Length > 0)
                {
                    continue;
                }

                // Near the track
                RaycastHit hit = new RaycastHit();
                if(Physics.SphereCast(position + Vector3.up * 5, prop.radius, Vector3.up * -1, out hit, 10, layerTrack))
                {
                    continue;
                }

                // Create
                TrackProp n = (TrackProp)Instantiate(prop, position, Quaternion.identity);

                // Adjust height
                n.transform.position = new Vector3(n.transform.position.x, 0, n.transform.position.z);

                // Look
                TrackPoint lookPoint = path.points[(i - passOn.lookOffset + path.points.Length) % path.points.Length];
                Vector3 lookAt = lookPoint.center;
                lookAt.y = 0;
                n.transform.LookAt(lookAt);

                // Done
                n.transform.parent = go.transform;
                count++;
                liveProps.Add(n);

                // Set last
                skip = i;
            }

            // Combine
            StaticBatchingUtility.Combine(go);
        }
    }
    #endregion

    // Get prop
    public TrackProp GetProp(TrackProp[] list)
    {
        // The draw is truncated toward zero to give an index and uses one value from the seeded
        // sequence.
        return list[(int)PseudoRandom(0, list.Length)];
    }

    // Destroy in the scene
    public void DestroyProps()
    {
        // Finds every TrackProp under this object, including those under holder objects, and
        // clears the list.
        foreach(TrackProp p in GetComponentsInChildren(typeof(TrackProp)))
            DestroyImmediate(p.gameObject);
        liveProps.Clear();
    }

    // Random override
    public float PseudoRandom(float low, float high)
    {
        // Scales one NextDouble draw into the given range; rand exists only after Generate has
        // seeded it.
        return (float)(rand.NextDouble() * (high - low) + low);
    }
}
