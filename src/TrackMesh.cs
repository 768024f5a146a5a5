/*
 * Empty component that adds no fields or behaviour to MonoBehaviour.
 */
using UnityEngine;

[System.Serializable]
public class TrackMesh : MonoBehaviour
{
    
}
