/*
 * Contract for components that render through a Camera, either given explicitly or set without an
 * argument.
 */
using UnityEngine;

public interface IUseCamera
{
	// Methods
	void SetCamera();
	void SetCamera( Camera c );

	// Properties
	Camera RenderCamera { get; set; }
}
