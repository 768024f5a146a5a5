/// <summary>
/// The two build targets, Evvivan's web build and its standalone build.
/// </summary>
public enum EnumBuildTarget { EvvivanWeb, EvvivanStandalone }
