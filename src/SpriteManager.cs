using System.Collections.Generic;
using UnityEngine;

public static class SpriteManager
{
    static Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();

    /// <summary>
    /// A sprite by its art path, e.g. "CardsImg/2/13.png", loaded once.
    /// </summary>
    public static Sprite Load(string path)
    {
        Sprite sp;
        if (!cache.TryGetValue(path, out sp))
        {
            sp = Resources.Load<Sprite>(path);
            cache[path] = sp;
        }
        return sp;
    }
}
