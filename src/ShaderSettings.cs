using UnityEngine;

/// <summary>
/// Shader quality values. Presets are assets of this type, and the current settings are their own
/// object, so two settings are equal when their values are, whatever their names.
/// </summary>
[CreateAssetMenu]
public class ShaderSettings : ScriptableObject
{
    public int detailLevel = 2;
    public bool reflections = true;

    public override bool Equals(object other)
    {
        return other is ShaderSettings settings && settings.detailLevel == detailLevel && settings.reflections == reflections;
    }

    public override int GetHashCode()
    {
        return detailLevel * 2 + (reflections ? 1 : 0);
    }
}
