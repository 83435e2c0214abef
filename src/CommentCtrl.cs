using UnityEngine;

/// <summary>
/// Whether to ask the player for a store review.
/// </summary>
public static class CommentCtrl
{
    public static bool Bo_Show;

    public static bool AlreadyComment
    {
        get { return PlayerPrefs.GetInt("AlreadyComment", 0) == 1; }
        set { PlayerPrefs.SetInt("AlreadyComment", value ? 1 : 0); }
    }
}
