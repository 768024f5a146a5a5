/*
 * Holds the minimum graphics settings as serializable fields with default values, to be checked
 * elsewhere.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GraphicsRequirements
{
public ShaderModels shaderModel = ShaderModels.ShaderModel2;
public int videoMemory = 64;
public bool postProcessing = true;
public bool depthRenderTextures = true;
public bool shadows = true;
}
