/*
 * Turns tab-separated x/z text into a looping path on the ground plane. ParseData runs a fixed
 * chain of steps: it centers the points, smooths them and thins them by distance and by direction,
 * then scales them. It then repeatedly removes self-crossings, sharp corners and crowded points,
 * pushes points away from nearby segments, and finally scales the result up to a required length.
 * Each stage is kept in a field so OnDrawGizmos can draw it, and RelaxClose fills debugLines,
 * which is cleared at the start of every parse. Three path lengths are written to PlayerPrefs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class GeneratePlot : MonoBehaviour {
	/// <summary>
	/// Multiplies the thinned points in ParseData, and DebugPlot also uses it to draw the unscaled
	/// stages at the same size.
	/// </summary>
	public float scale = 2;
	/// <summary>
	/// The smallest distance RelaxClose tries to keep between a point and the segments that are not
	/// next to it.
	/// </summary>
	public float relaxDistance = 75.0f;

    /// <summary>
    /// points1 to points5 hold the stages before scaling and are drawn by DebugPlot, which
    /// multiplies them by scale.
    /// </summary>
    private Vector3[] points1;
    private Vector3[] points2;
    private Vector3[] points3;
    private Vector3[] points4;
    private Vector3[] points5;
    /// <summary>
    /// cp holds the scaled points before cleanup and cpUsed holds the final result; both are
    /// already scaled and are drawn as they are.
    /// </summary>
    private Vector3[] cp;
    private Vector3[] cpUsed;

    List<Line3> debugLines = new List<Line3>();

    //-------------------------------------------------------
    public Vector3[] ParseData(string input) {
        debugLines.Clear();

        // Splits on the newline character; a line is kept only if it has exactly one tab.
        string[] list_par = input.Split("\n"[0]);
 

        ArrayList temp = new ArrayList();
        foreach (string par in list_par) {
            //parse tab
            string[] l_par = par.Split("\t"[0]);
			
			//skip malformed lines
			if (l_par.Length != 2)
				continue;
			
            //parse floats
            float x = Helpers.ParseFloat(l_par[0]);
            // The second column becomes z and y is fixed at 0, so every later step works on the XZ
            // plane.
            float z = Helpers.ParseFloat(l_par[1]);
            //save value
            temp.Add(new Vector3(x, 0, z));
        }

        
        //3d arrays
        points1 = (Vector3[]) temp.ToArray(typeof(Vector3));
        // Takes the raw length before any filtering, scaled to match sum2 and sum3.
        float sum1 = SumLength(points1) * scale;

        // NormalizeCenter changes the array in place, so points1 ends up holding the centered
        // points.
        points1 = NormalizeCenter(points1);
        // Smooths over up to 3 neighbours on each side, then drops points within 6 units, then
        // points whose direction is within 20 degrees, then points within 40 units.
        points2 = AveragePoints(points1, 3);
        points3 = RemoveNearby(points2, 6);
        points4 = RemoveSimilarTangents(points3, 20);
        points5 = RemoveNearby(points4, 40);
        


        //scale and sum length
        Vector3[] points6 = new Vector3[points5.Length];
        for (int i = 0; i < points6.Length; i++)
            points6[i] = points5[i]*scale;
        float sum2 = SumLength(points6);




        // Keeps the scaled points before cleanup so the gizmos can show where the uncleaned path
        // crosses itself.
        cp = points6;
        // Removing crossings comes first so the corner and spacing steps work on a path that does
        // not cross itself; crossings are removed again after each step that adds or moves points.
        points6 = RemoveOverlapping(points6);
        points6 = FixSharpAngles(points6);
		points6 = SplitLongSegments(points6);
        points6 = RemoveOverlapping(points6);
        points6 = RemoveClose(points6);
        points6 = RemoveSharpAngles(points6);
        points6 = RelaxClose(points6);
        points6 = RemoveOverlapping(points6);
        points6 = RemoveClose(points6);
        points6 = RemoveSharpAngles(points6);
        
        float sum3 = SumLength(points6);



        
        // Can only enlarge the path; see NormalizeLength.
        points6 = NormalizeLength(points6);
        cpUsed = points6;
        



        PlayerPrefs.SetFloat("OutTrackLength1", sum1);
        PlayerPrefs.SetFloat("OutTrackLength2", sum2);
        PlayerPrefs.SetFloat("OutTrackLength3", sum3);


        return points6;

    }

    //----------------

    private float SumLength( Vector3[] nodes) {
        
        // Treats the points as an open line with no closing segment; zero or one point gives 0.
        float l = 0;
        for (int i = 0; i < nodes.Length - 1; i++) {
            Vector3 p1 = nodes[i];
            Vector3 p2 = nodes[i + 1];
            l += Vector3.Distance(p1, p2);
        }

        return l;
    }

	//USED
	private Vector3[] AveragePoints( Vector3[] points, int window) {

		DataPlot[] plots = PointsToPlots(points);

		// The point itself counts twice, once as the start value and once at j = 0. With window 3
		// and an inner point, 8 samples are averaged; near either end there are fewer.
		for (int i = 0; i < plots.Length; i++) {

			int count = 1;

			DataPlot plot = plots[i];
			plot.v2 = plot.v1;
			for (int j = -window; j <= window; j++) {
				if (i + j < 0 || i + j >= plots.Length)
					continue;
				plot.v2 += plots[i + j].v1;
				count++;
			}
			plot.v2 = plot.v2 / count;
			plots[i] = plot;

		}

		ArrayList a = new ArrayList();
		foreach (DataPlot p in plots)
			a.Add(p.v2);

		return (Vector3[]) a.ToArray(typeof(Vector3));

    }

    //USED
    private Vector3[] RemoveNearby( Vector3[] points, float radius) {

        DataPlot[] plots = PointsToPlots(points);
        
        // Each point that is still kept flags up to 9 following points that lie closer than radius
        // to it. A flagged point is skipped and cannot flag others. Example with radius 6 on a
        // line at 0, 4, 8: the point at 4 is dropped, and 8 is kept because it is 8 units from 0.
        for (int index = 0; index < plots.Length; index++) {
            DataPlot plot = plots[index];
            if (plot.b1 == true)
                continue;

            for (int i = 1; i < 10; i++) {
                if (index + i >= plots.Length)
                    continue;
                DataPlot plot1 = plots[index + i];
                if (Vector3.Distance(plot.v1, plot1.v1) < radius) {
                    plot1.b1 = true;
                    plots[index + i] = plot1;

                }

            }


        }

        ArrayList temp = new ArrayList();
        foreach (DataPlot p in plots) {
            if (p.b1 == false)
                temp.Add(p.v1);
        }


        return (Vector3[])temp.ToArray(typeof(Vector3));
    }

    

    //USED
    private Vector3[] RemoveSimilarTangents( Vector3[] points, float angle) {
        DataPlot[] plots = PointsToPlots(points);

        // t1 is the direction of the segment leaving this point. Each of the next up to 9 points
        // whose outgoing segment is within angle degrees of t1 is flagged. The first and last
        // points are never flagged.
        for (int index = 0; index < plots.Length-1; index++) {
            DataPlot plot = plots[index];
            if (plot.b1 == true)
                continue;

            Vector3 t1 = plots[index + 1].v1 - plots[index].v1;
            for (int i = 1; i < 10; i++) {
                if (index + i >= plots.Length - 1)
                    continue;
                DataPlot plot1 = plots[index + i];
                Vector3 t2 = plots[index + i + 1].v1 - plot1.v1;
                if (Vector3.Angle(t2, t1) < angle) {
                    plot1.b1 = true;
                    plots[index + i] = plot1;

                }

            }


        }

        ArrayList temp = new ArrayList();
        foreach (DataPlot p in plots) {
            if (p.b1 == false)
                temp.Add(p.v1);
        }


        return (Vector3[])temp.ToArray(typeof(Vector3));
    }



    //------------------------------------


	//USED
	private DataPlot[] PointsToPlots( Vector3[] points) {

		ArrayList a = new ArrayList();
		foreach (Vector3 v in points) {
			DataPlot p = new DataPlot();
			p.v1 = v;
			a.Add(p);
		}

		return (DataPlot[])a.ToArray(typeof(DataPlot));

    }
	
	//USED
	private Vector3[] NormalizeCenter(Vector3[] nodes) {
		
		Vector3 center = new Vector3();
		foreach (Vector3 node in nodes)
			center += node;
		center = center / nodes.Length;
			
		for (int i = 0; i < nodes.Length; i++)
			nodes[i] = nodes[i] - center;
		
		return nodes;
	}
	
	//USED
	private Vector3[] NormalizeLength(Vector3[] nodes) {

		// Measures the open length, without a closing segment, in the same way as SumLength.
		float length = 0;

		for (int i = 0; i < nodes.Length - 1; i++) {
			Vector3 p1 = nodes[i];
			Vector3 p2 = nodes[i + 1];
			length += Vector3.Distance(p1, p2);
		}

		float length0 = GameDirector.use.bridge.inTrackLength;

		// Example: with a length of 400 and a target of 600, ratio is 1.5 and every point is
		// multiplied by 1.5 about the origin. With a length of 700 the ratio is below 1 and the
		// points stay as they are.
		float ratio = length0 / length;
		float mul = 1.0f;
		if (ratio > 1.0f)
			mul = ratio;

		for (int i = 0; i < nodes.Length; i++)
			nodes[i] = nodes[i] * mul;

		return nodes;
	}

	//USED
	private Vector3[] SplitLongSegments( Vector3[] nodes) {

		List<Vector3> list = new List<Vector3>(nodes);
		
		for (int i = 0; i < list.Count; i++) {

			Vector3 p1 = list[(i + 0 + list.Count) % list.Count];
			Vector3 prev = list[(i - 1 + list.Count) % list.Count];
			Vector3 next = list[(i + 1 + list.Count) % list.Count];
			
			// The index wraps, so point 0 is compared with the last point. The midpoint goes in
			// before p1, and i++ together with the loop step moves on to the point after p1. Each
			// segment is split only once, so a 400-unit segment becomes two 200-unit segments.
			if (Vector3.Distance(p1, prev) > 150) {
				
				Vector3 v = (p1 + prev) * 0.5f;
				
				list.Insert(i, v);
				i++;
				
			}
			
		}
		
		return list.ToArray();
		
	}
	
	//USED
	private Vector3[] FixSharpAngles(Vector3[] nodes) {
		
		List<Vector3> list = new List<Vector3>(nodes);
		
		for (int i = 0; i < list.Count; i++) {
			
			Vector3 p1 = list[(i + 0 + list.Count) % list.Count];
			Vector3 prev = list[(i - 1 + list.Count) % list.Count];
			Vector3 next = list[(i + 1 + list.Count) % list.Count];
			
			float angle = Vector3.Angle(prev - p1, next - p1);
			
			// An angle under 40 degrees at p1 means a hairpin. p1 is replaced by two points 30
			// units to each side, along the horizontal perpendicular to the direction from p1 to
			// the midpoint of its neighbours.
			if (angle < 40) {
				
				Vector3 middle = (prev + next) * 0.5f;
				
				Vector3 right = Vector3.Cross(middle - p1, Vector3.up);
				right.Normalize();
				
				Vector3 v1 = p1 + right*30;
				Vector3 v2 = p1 + right*-30;
				
			
				// The point farther from next goes first, so the path runs prev, far, near, next.
				// i++ then skips the inserted point.
				if (Vector3.Distance(next, v1) > Vector3.Distance(next, v2)) {
					list[i] = v1;
					list.Insert(i+1, v2);
				} else {
					list[i] = v2;
					list.Insert(i+1, v1);
				}
				
				i++;
				
			}
			
		}
		
		return list.ToArray();
		
	}
	
	//USED
	private Vector3[] RemoveSharpAngles(Vector3[] nodes) {
		
		List<Vector3> list = new List<Vector3>(nodes);
		
		for (int i = 0; i < list.Count; i++) {
			
			Vector3 p1 = list[(i + 0 + list.Count) % list.Count];
			Vector3 prev = list[(i - 1 + list.Count) % list.Count];
			Vector3 next = list[(i + 1 + list.Count) % list.Count];
			
			float angle = Vector3.Angle(prev - p1, next - p1);
			
			// A corner under 25 degrees is removed. i-- checks the same index again because that
			// point now has new neighbours.
			if (angle < 25) {
				list.RemoveAt(i);
				i--;
			}
			
		}
		
		return list.ToArray();
		
	}
	
	//USED
	private Vector3[] RemoveClose(Vector3[] nodes) {
		
		List<Vector3> list = new List<Vector3>(nodes);
		
		for (int i = 0; i < list.Count; i++) {
			
			Vector3 p1 = list[(i + 0 + list.Count) % list.Count];
			Vector3 prev = list[(i - 1 + list.Count) % list.Count];
			Vector3 next = list[(i + 1 + list.Count) % list.Count];
			
			float dist = Vector3.Distance(p1, prev);
			
			// Drops any point within 30 units of the point before it, wrapping from the first
			// point to the last. i-- then tests the point that moves into this index against the
			// same predecessor.
			if (dist < 30.0f) {
				list.RemoveAt(i);
				i--;
			}
			
		}
		
		return list.ToArray();
		
	}
	

	//USED
	private Vector3[] RemoveOverlapping(Vector3[] nodes) {
		List<Vector3[]> data = new List<Vector3[]>();
		
		// Tries every start offset in both directions, because the choice of which point is
		// removed depends on where the search starts.
		for (int offset = 0; offset < (nodes).Length; offset++) {
			data.Add(CalculateOverlapping(nodes, offset, true));
			data.Add(CalculateOverlapping(nodes, offset, false));
		}

		float maxLength = 0;
		Vector3[] maxData = null;
		
		foreach (Vector3[] d in data) {
			float l = 0;
			// Measures the closed perimeter, including the segment from the last point back to the
			// first. The longest candidate wins, and on a tie the first one found is kept. Empty
			// input returns null.
			for (int i = 0; i < d.Length; i++) {
				l += Vector3.Distance(d[i], d[(i + 1) % d.Length]);
			}
			if (l > maxLength) {
				maxLength = l;
				maxData = d;
			}
		}
		return maxData;
	}

	//USED
	private Vector3[] RelaxClose( Vector3[] nodes) {
		
		List<Vector3> list = new List<Vector3>(nodes);
		
		// Pushes each point away from every segment that does not touch it. p1 keeps its original
		// value through the inner loop, so pushes from several segments add up. Points are updated
		// in place, so later points see earlier moves.
		for (int i = 0; i < list.Count; i++) {
			
			int offset = 0 + i;
			
			Vector3 p1 = list[(offset + 0) % list.Count];
			Vector3 p2 = list[(offset + 1) % list.Count];
			Line3 nl = new Line3(p1, p2);
			
			for (int j = 0; j < list.Count - 3; j++) {
			

				Vector3 np1 = list[(j + offset + 2) % list.Count];
				Vector3 np2 = list[(j + offset + 3) % list.Count];
				

				
				Vector3 pnt = Mathfx.NearestPointStrict(np1, np2, p1);
				
				float dist = Vector3.Distance(p1, pnt);
				
				if (dist < relaxDistance) {
					
					Vector3 normal = p1 - pnt;
					normal.Normalize();
					
					// Moves the point out by the shortfall. With relaxDistance 75 and dist 60, the
					// point moves 15 units directly away from the nearest point.
					list[i] = list[i] + normal*(relaxDistance-dist);
					
				}
				
				if (i == 0)
					debugLines.Add(new Line3(p1, pnt));
			}
			
		}
		
		
		
		return list.ToArray();
		
		
	}


	//USED
	private Vector3[] CalculateOverlapping( Vector3[] nodes,int offset ,bool reverse) {
		List<Vector3> list = new List<Vector3>(nodes);
		if (reverse)
			list.Reverse();


		// Repeats until a full pass finds no crossing. After a removal the hit flag makes the rest
		// of both loops empty, and the pass starts again.
		bool hit = true;
		while (hit) {
			
			hit = false;
			
			for (int i = 0; i < list.Count; i++) {
				if (hit)
					continue;
				int p = i + offset;	
				Vector3 p1 = list[(p + 0) % list.Count];
				Vector3 p2 = list[(p + 1) % list.Count];
				Line2 nl = new Line2(new Vector2(p1.x, p1.z), new Vector2(p2.x, p2.z));
				
				// Tests the segment that starts at p against the Count - 3 segments that do not
				// share an end with it, using only x and z.
				for (int j = 0; j < list.Count - 3; j++) {
					
					if (hit)
						continue;
					
					Vector3 np1 = list[(j + p + 2) % list.Count];
					Vector3 np2 = list[(j + p + 3) % list.Count];
					Line2 nl1 = new Line2(new Vector2(np1.x, np1.z), new Vector2(np2.x, np2.z));
					
					Vector2 pnt = Mathfx.LineInsersects(nl, nl1);
					
					// A result of Vector2.zero is treated as no crossing. On a crossing, the end
					// point of the segment at p is removed.
					if (pnt != Vector2.zero) {
						hit = true;
						list.RemoveAt((p + 1) % list.Count);
					}
					
				}
				
			}
		}

		// Reversing back restores the original direction for the points that remain.
		if (reverse)
			list.Reverse();

		return list.ToArray();
	}

	//-----------------------------------
	


    
	public void OnDrawGizmos() {
		// points1 is drawn twice: a thicker pass shading from white to black along the path, then
		// a white pass.
		DebugPlot(points1, Color.white, Color.black, 1.5f);
        DebugPlot(points1, Color.white, Color.white, 1);
        
        Color c = Color.yellow;
        c.a = 0.3f;
        DebugPlot(points2, c, c, 0.3f);
        c = Color.blue;
        c.a = 0.3f;
        DebugPlot(points3, c, c, 0.3f);
        c = Color.red;
        c.a = 0.3f;
        DebugPlot(points4, c, c, 0.3f);

        c = Color.green;
        DebugPlot(points5, c, c, 2);


        
        foreach (Line3 l in debugLines) {
            Gizmos.color = Color.white;
            Gizmos.DrawLine(l.start, l.end);
        }

        // Both arrays stay null until ParseData has run.
        if (cp == null || cpUsed == null)
            return;




        for (int i = 0; i < cp.Length; i++) {
            Gizmos.color = Color.red;
            float v2 = 0.45f;
            Color color1 = Gizmos.color;
            color1.a = v2;
            Gizmos.color = color1;
            Gizmos.DrawWireSphere(cp[i], 10);
        }

        // Draws the cp outline, closed back to its first point, and marks with red dots the
        // crossings found by the same test CalculateOverlapping uses.
        for (int i = 0; i < cp.Length; i++) {
            Vector3 p1 = cp[i];
            Vector3 p2 = cp[(i + 1) % cp.Length];
            Gizmos.color = Color.black;
            float v2 = 0.3f;
            Color color1 = Gizmos.color;
            color1.a = v2;
            Gizmos.color = color1;
            Gizmos.DrawLine(p1, p2);
            
            Line2 nl = new Line2(new Vector2(p1.x, p1.z), new Vector2(p2.x, p2.z));
            for (int j = 0; j < cp.Length - 3; j++) {

                Vector3 np1 = cp[(j + i + 2) % cp.Length];
                Vector3 np2 = cp[(j + i + 3) % cp.Length];
                Line2 nl1 = new Line2(new Vector2(np1.x, np1.z), new Vector2(np2.x, np2.z));

                Vector2 pnt = Mathfx.LineInsersects(nl, nl1);

                if (pnt != Vector2.zero) {
                    Gizmos.color = Color.red;
                    Gizmos.DrawSphere(new Vector3(pnt.x, 0, pnt.y), 1.5f);
                }

            }



        }

        // Draws the final result in green as a closed loop.
        for (int i = 0; i < cpUsed.Length; i++) {
            Gizmos.color = Color.green;
            float v2 = 0.85f;
            Color color1 = Gizmos.color;
            color1.a = v2;
            Gizmos.color = color1;
            Gizmos.DrawWireSphere(cpUsed[i], 10);
            Gizmos.color = Color.black;
            Gizmos.DrawLine(cpUsed[i], cpUsed[(i + 1) % cpUsed.Length]);
        }
        



    }

    //---------------------------------
	
	private void DebugPlot(Vector3[] data, Color color1, Color color2, float size) {
        
        

        // Stages that have not been computed yet are skipped.
        if (data == null)
            return;

        Vector3 up = Vector3.up*0;
		for (int i = 0; i < data.Length; i++) {
			
			// Runs from 0 toward (n-1)/n, so the colour moves from color1 toward color2 along the
			// path order.
			float j = 1.0f*i/data.Length;
			Gizmos.color = Color.Lerp(color1, color2, j);
			
			Gizmos.DrawWireSphere(data[i] * scale + up, 2 * size);
			Gizmos.DrawWireSphere(data[i] * scale + up, 2.2f * size);
			
			if (i > 0) {
				
				float v2 = 0.5f;
				Color lineColor = Gizmos.color;
				lineColor.a = v2;
				Gizmos.color = lineColor;
				Gizmos.DrawLine(data[i] * scale + up, data[i - 1] * scale + up);
			}
        }
    }
}
