/*
 * Just before this camera culls, copies mimicCamera's rotation onto it each frame and leaves its
 * position alone.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Camera))]
public class SkyboxCamera : MonoBehaviour
{
    public Transform mimicCamera;
    private Transform transformC;

    public virtual void Awake()
    {
        transformC = transform;
    }

    /// <summary>
    /// OnPreCull runs for this camera each frame, so it uses the mimic camera's rotation as it
    /// stands at that point.
    /// </summary>
    public virtual void OnPreCull()
    {
        transformC.rotation = mimicCamera.rotation;
    }
}
