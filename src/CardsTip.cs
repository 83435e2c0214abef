using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示: a ghost card that shows the hinted move and then vanishes.
/// </summary>
public class CardsTip : MonoBehaviour
{
    public Image Img;

    public void Set(Sprite _sprite, Transform _parent, bool _follower)
    {
        Img.sprite = _sprite;
        transform.SetParent(_parent);
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Slides to the target with its followers, which are its children, then they vanish.
    /// </summary>
    public void Move(Vector3 _target)
    {
        transform.DOMove(_target, 0.6f).SetEase(Ease.OutCubic).SetDelay(0.2f).OnComplete(FadeOut);
    }

    /// <summary>
    /// The empty stock blinks: take the waste back.
    /// </summary>
    public void Shine()
    {
        Set(SpriteManager.Load(string.Format("CardsImg/back/{0}.png", ThemeCtrl.BackThemeID)), GameCtrl.instance.RefreshStack.transform, false);
        Img.DOFade(0, 0.3f).SetLoops(4, LoopType.Yoyo).OnComplete(Vanish);
    }

    /// <summary>
    /// A back slides from the stock to the given waste slot: draw a card.
    /// </summary>
    public void MoveRefresh2(Vector3 _localPos)
    {
        Set(SpriteManager.Load(string.Format("CardsImg/back/{0}.png", ThemeCtrl.BackThemeID)), GameCtrl.instance.RefreshStack2.transform, false);
        transform.DOLocalMove(_localPos, 0.5f).SetEase(Ease.OutCubic).OnComplete(FadeOut);
    }

    void FadeOut()
    {
        Img.DOFade(0, 0.6f).OnComplete(Vanish);
    }

    void Vanish()
    {
        Destroy(gameObject);
    }
}
