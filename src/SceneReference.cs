using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This class is a Unity-inspector-serializable string for scene paths.
/// This class stores a scene path.
/// </summary>
[System.Serializable]
public class SceneReference : ISerializationCallbackReceiver
{
    /// <summary>
    /// Serialized so the inspector can set it. The property setter does no validation.
    /// </summary>
    [SerializeField]
    private string scenePath = string.Empty;

    public string ScenePath
    {
        get
        {
            return scenePath;
        }
        set
        {
            scenePath = value;
        }
    }

    // make it possible to treat this as a string easily
    // (makes loading them easier)
    public static implicit operator string(SceneReference sceneReference)
    {
        // A null SceneReference makes this conversion throw rather than yield null.
        return sceneReference.ScenePath;
    }

    // has to exist for interface, but we don't need it
    public void OnBeforeSerialize() {}

    // has to exist for interface, but we don't need it
    public void OnAfterDeserialize() {}

}
