/*
 * Empty component type that declares no members at all.
 */
using UnityEngine;

[System.Serializable]
public class TrackObstacle : MonoBehaviour {

}
