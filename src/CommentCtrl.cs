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
    }
}
