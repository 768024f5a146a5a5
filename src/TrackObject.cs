/*
 * Empty MonoBehaviour that declares nothing beyond its type.
 */
using UnityEngine;

[System.Serializable]
public class TrackObject : MonoBehaviour
{
	
}
