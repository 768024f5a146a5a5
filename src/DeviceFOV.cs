/*
 * On enable, sets GUICamera to an inspector value chosen by platform and screen width. The value
 * becomes the orthographic size for an orthographic camera and the field of view otherwise.
 * Platforms other than iOS and Android leave the camera unchanged.
 */
using UnityEngine;

[System.Serializable]
public class DeviceFOV : MonoBehaviour
{
    public Camera GUICamera;
    public float FOV_iPhone = 20;
    public float FOV_iPad = 20;
    public float FOV_Android = 20;
    public float FOV_AndroidWide = 20;

    public FOVDeviceType DebugType = FOVDeviceType.None;

    public void OnEnable()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer) // Device is iOS
        {  
            // Widths above 1000 pixels take the tablet value: a 1536-wide screen gets FOV_iPad,
            // while a 1000-wide one gets FOV_iPhone.
            if (Screen.width>1000)
            {
                if (GUICamera.orthographic) GUICamera.orthographicSize = FOV_iPad; else GUICamera.fov = FOV_iPad;
            }
            else
            {
                if (GUICamera.orthographic) GUICamera.orthographicSize = FOV_iPhone; else GUICamera.fov = FOV_iPhone;
            }
        }

        if (Application.platform == RuntimePlatform.Android) // Device is Android
        {  
            if (Screen.width>1000)
            {
                if (GUICamera.orthographic) GUICamera.orthographicSize = FOV_AndroidWide; else GUICamera.fov = FOV_AndroidWide;
            }
            else
            {
                if (GUICamera.orthographic) GUICamera.orthographicSize = FOV_Android; else GUICamera.fov = FOV_Android;
            }
        }
    }
}
