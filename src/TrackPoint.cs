/*
 * Serializable data for one sample along the track: its index, its centre and the positions of the
 * near and far edges on each side, the tangent, turn angles, speed, percent and distance along the
 * track, a checkpoint flag, and four temporary floats.
 */
using UnityEngine;

[System.Serializable]
public class TrackPoint
{
    public int index;
    public Vector3 point;
    public Vector3 center;
    public Vector3 side;
    public Vector3 left;
    public Vector3 right;
    public Vector3 farLeft;
    public Vector3 farRight;
    public Vector3[] positions;
    public Vector3 tangent;
    public float angle;
    public float avgAngle;
    public float angleSmooth;
    public float offset;
    public float percent;
    public float speed;
    public bool isCheckpoint;
    public float lengthToHere;

    // Pass temp
    public float temp1;
    public float temp2;
    public float temp3;
    public float temp4;
}
