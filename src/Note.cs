using UnityEngine;

/// <summary>
/// Notes for use by level designers.
/// This can store arbitrary text that can be seen and modified in the inspector.
/// The script itself doesn't appear to do anything apart from display the strings in the inspector.
/// 
/// The variable 'developerNote' has [TextArea] defined, to be able to read/edit longer strings.
/// </summary>
public class Note : MonoBehaviour {
    /// <summary>
    /// TextArea gives a multi-line box in the inspector. The text is serialized with the scene or
    /// prefab.
    /// </summary>
    [TextArea] public string developerNote;
}
