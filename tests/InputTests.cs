/*
 * Checks that InputKeyboard turns the signed engine_keyboard axis into throttle from its positive
 * part and braking from its negative part.
 */
using UnityEngine;
using Xunit;

public class InputTests
{
	[Fact]
	public void KeyboardEngineAxisSplitsIntoClampedThrottleAndBrake()
	{
		PlayerLoop.Reset();
		var input = new GameObject("Car").AddComponent<InputKeyboard>();
		Input.SetAxis("engine_keyboard", 0.5f);
		Assert.Equal(0.5f, input.GetAcceleration());
		Assert.Equal(0f, input.GetBraking());
		Input.SetAxis("engine_keyboard", -1f);
		Assert.Equal(0f, input.GetAcceleration());
		Assert.Equal(1f, input.GetBraking());
	}
}
