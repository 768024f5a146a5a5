/// <summary>
/// Shader model levels in rising order, Dinosaur below model 1.
/// </summary>
public enum ShaderModels { Dinosaur, ShaderModel1, ShaderModel2, ShaderModel3 }
