using UnityEngine;

/// <summary>
/// Inspector Help.
/// This class will just hold some string content to be shown in the inspector.
/// Use the "Unlock editing" context menu entry to unlock it.
/// </summary>
public class CFX_InspectorHelp : MonoBehaviour
{
    public bool Locked;
    public string Title;
    public string HelpText;
    public int MsgType;

    /// <summary>
    /// Only clears Locked, and nothing in this class sets it back to true.
    /// </summary>
    [ContextMenu("Unlock editing")]
    void Unlock()
    {
        Locked = false;
    }
}
