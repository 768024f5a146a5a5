/*
 * Each frame, shows the player car's forward velocity on the speedometer, scaled by 2.33 and 1.609
 * and rounded.
 */
using UnityEngine;

[System.Serializable]
public class Dashboard : MonoBehaviour
{
    public SpriteText speedometer;

    public void LateUpdate()
    {
        if (!GameDirector.use.playerCar) return;

        speedometer.Text = string.Empty + Mathf.Round(GameDirector.use.playerCar.relativeVelocity.z * 2.33f * 1.609f);
    }
}
