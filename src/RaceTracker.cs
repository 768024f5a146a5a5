/*
 * Component that holds one public race position value and has no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class RaceTracker : MonoBehaviour
{
    public float position;
}
