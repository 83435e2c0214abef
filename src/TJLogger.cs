using UnityEngine;

/// <summary>
/// Logging shared by the SDK classes, prefixed so their lines stand out.
/// </summary>
public class TJLogger : MonoBehaviour
{
    public void TJLog(string message)
    {
        Debug.Log("[TJSDK] " + message);
    }

    public void TJLogError(string message)
    {
        Debug.LogError("[TJSDK] " + message);
    }
}
