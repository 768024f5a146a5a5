/// <summary>
/// Bit flags, one per failed graphics test; zero means all passed.
/// </summary>
[System.Flags]
public enum GraphicsTestResults { PassedAll = 0, FailedShaderModel = 1, FailedVideoMemory = 2, FailedPostProcessing = 4, FailedDepthRenderTextures = 8, FailedShadows = 16 }
