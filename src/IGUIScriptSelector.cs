using UnityEngine;

/// <summary>
/// Contract for drawing a script picker that returns a MonoBehaviour and may change the method name
/// through ref.
/// </summary>
public interface IGUIScriptSelector
{
    MonoBehaviour DrawScriptSelection(MonoBehaviour script, ref string method);
}
