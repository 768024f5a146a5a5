/// <summary>
/// A choice of Unity loop: each frame, after all updates, or physics step.
/// </summary>
public enum EnumOrbiterUpdate { Update, LateUpdate, FixedUpdate }
