/*
 * Reads player input from a phone. Start registers this object as the director's player input,
 * hides both pedal images and loads the tilt sensitivity. Each FixedUpdate smooths the
 * accelerometer into tilt. Outside an active race, with controls shown, it also reads a held
 * press: the right half gives gas and the left half gives brake, and the matching pedal is lit and
 * then fades. The getters return this state, and steering and tilt reshape the smoothed
 * accelerometer value.
 */
using UnityEngine;

[System.Serializable]
public class InputPhone : PlayerInput {  
    float GasAmount;
    bool GasButton;
    float BreakAmount;
    bool BreakButton;
    public Vector3 tilt;
    public float tiltSpeed = 10.0f;
    public UIButton GasPedal;
    public UIButton BreakPedal;
    /// <summary>
    /// Sensitivity from the "Tilt" preference. PlayerPrefs.GetFloat returns 0 when the key is
    /// missing, which makes steering and tilt zero on platforms that use them.
    /// </summary>
    float TiltMod;
    /// <summary>
    /// Records whether two touches were present at the previous PowerupDown call.
    /// </summary>
    bool twoFingers;

    public virtual void Start()
    {
        GameDirector.use.playerInput = this;
        
        Color buttonColor;
        buttonColor = BreakPedal.Color;
        buttonColor.a = 0;
        BreakPedal.Color = buttonColor;

        buttonColor = GasPedal.Color;
        buttonColor.a = 0;
        GasPedal.Color = buttonColor; 
        
       	TiltMod = PlayerPrefs.GetFloat("Tilt");
    }

	public virtual void FixedUpdate()
	{
            // direction that you are tilting
        if (GameDirector.use.isPaused)
        {
            // While paused, the smoothing step uses Global.realDeltaTime instead of
            // Time.deltaTime. With tiltSpeed 10 and a step of 0.02, tilt closes 20% of the gap
            // each call.
            tilt = Vector3.Lerp(tilt, Input.acceleration, tiltSpeed * Global.realDeltaTime);
           	//reset buttons
            Color buttonColor;
            buttonColor = BreakPedal.Color;
            buttonColor.a = 0;
            BreakPedal.Color = buttonColor;

            buttonColor = GasPedal.Color;
            buttonColor.a = 0;
            GasPedal.Color = buttonColor;
        }
        else
        {
           	tilt = Vector3.Lerp(tilt, Input.acceleration, tiltSpeed * Time.deltaTime);

            if (!GameDirector.controlsVisible)
            {
               	//reset buttons
                Color buttonColor;
                buttonColor = BreakPedal.Color;
                buttonColor.a = 0;
                BreakPedal.Color = buttonColor;

                buttonColor = GasPedal.Color;
                buttonColor.a = 0;
                GasPedal.Color = buttonColor;
            }
            else
            {
                // This return comes before the reset, so gas and brake keep their last values
                // while the race is inactive.
                if (!GameDirector.raceActive)
                    return;

                BreakAmount = 0;
                GasAmount = 0;

                //fade buttons
                Color buttonColor;
                buttonColor = BreakPedal.Color;
                // Each step lowers alpha by 0.05, so a pedal lit at 1 fades out in 20 steps unless
                // another press lights it again.
                buttonColor.a = BreakPedal.Color.a - .05f;
                BreakPedal.Color = buttonColor;

                buttonColor = GasPedal.Color;
                buttonColor.a = GasPedal.Color.a - .05f;
                GasPedal.Color = buttonColor;

                float x = 0;
                float y = 0;    

                //set forward
                if (Input.GetMouseButton(0))
                {
                    // Converts the pointer to fractions of the screen. For example, x = 600 on an
                    // 800-pixel-wide screen gives 0.75, which is on the gas side.
                    x = Input.mousePosition.x * 1f / Screen.width;
                    y = Input.mousePosition.y * 1f / Screen.height;

                    //if right side below top bar
                    if (x > .5f && y < .9f)
                    {
                        GasAmount = 1;
                        buttonColor = GasPedal.Color;
                        buttonColor.a = 1;
                        GasPedal.Color = buttonColor;


                    }
                    //if left side below top bar
                    if (x < .5f && y < .9f)
                    {
                        BreakAmount = 1;
                        buttonColor = BreakPedal.Color;
                        buttonColor.a = 1;
                        BreakPedal.Color = buttonColor;

                    }
                }
                // The secondary button always brakes and cancels any gas set by the primary press
                // in the same step.
                if (Input.GetMouseButton(1))
                {
                    BreakAmount = 1;
                    buttonColor = BreakPedal.Color;
                    buttonColor.a = 1;
                    BreakPedal.Color = buttonColor;
                    GasAmount = 0;

                }
            }
        }
    }

    override public float GetAcceleration()
    {
        return GasAmount;

    }

    public virtual void GasButtonDown()
    {
        GasButton = true;
    }

    public virtual void BreakButtonDown()
    {
        BreakButton = true;
    }

    override public float GetBraking()
    {
        return BreakAmount;
    }

    override public float GetSteering()
    { 
        // Scales the tilt by three times the sensitivity and clamps it. For example, TiltMod 0.5
        // and tilt.y -0.2 give 0.3. The result is then blended 20% toward its eased curve, keeping
        // the original sign.
        float steering = -tilt.y * (TiltMod * 3);
        steering = Mathf.Clamp(steering, -1f, 1f);

        float steeringEase = Mathfx.EaseOutCubic(0, 1f, Mathf.Abs(steering)) * Mathf.Sign(steering);
        steering = Mathf.Lerp(steering, steeringEase, .2f);

        // iOS negates the steering, Android uses it unchanged, and every other platform falls back
        // to the keyboard steering axis.
        return Application.platform == RuntimePlatform.IPhonePlayer ? steering * -1 : Application.platform == RuntimePlatform.Android ? steering : Input.GetAxis("steering_keyboard");
    }

    override public bool Ebrake()
    {
        return false;
    }

    override public bool ActionDown()
    {
        return false;
    }

    override public bool PowerupDown() 
    {
        // Returns true only on the call where the touch count becomes exactly two. Holding two
        // fingers returns false until the count changes and returns to two.
        bool down = Input.touchCount == 2 && !twoFingers;
        twoFingers = Input.touchCount == 2;
        return down;
    }

	override public float GetTilt()
	{
        // Uses the same shaping as steering, but without negation and with an ease-in sine curve.
        float tilty = (tilt.y * (TiltMod * 3));
        tilty = Mathf.Clamp(tilty, -1f, 1f);

        float tiltyEase = Mathfx.EaseInSine(0, 1f, Mathf.Abs(tilty)) * Mathf.Sign(tilty);
        tilty = Mathf.Lerp(tilty, tiltyEase, .2f);
       
        return tilty;
	}
}
