/*
 * A playing card that shows its face or back in the current theme, checks solitaire placement
 * rules, and moves with the cards above it between piles. A drag parks the card in the cache pile.
 * The drop puts it on the nearest pile that fits, or back on LastStack. Each accepted drop adds a
 * step, a HandleList record and, outside Vegas mode, score. After any move that isn't into the
 * cache, and outside dealing, every tableau pile's face-down top card turns up.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using StackType = Stack.StackType;

/// <summary>
/// 卡牌: one of the 52 cards, dragged by the player from pile to pile.
/// </summary>
public class Cards : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public enum SuitType
    {
        Spade = 1, Heart, Club, Diamond, // 黑桃、红心、梅花、方块
    }

    public enum SideType
    {
        obverse, reverse, // 正面、背面
    }

    public Image CardImg;
    public SuitType Suit;
    public int Point;

    [HideInInspector]
    public Vector3 TargetPos; // 移动中的目标位置，静止时为零
    [HideInInspector]
    public Stack CurrentStack;
    [HideInInspector]
    public Stack LastStack; // 来源堆（不记缓存区）
    [HideInInspector]
    public List<Cards> ChildrenList = new List<Cards>(); // 随之移动的卡牌
    [HideInInspector]
    public float CheckBasePosY;
    [HideInInspector]
    public bool Bo_Tip;
    [HideInInspector]
    public int MoveCount;

    private SideType side = SideType.reverse;

    /// <summary>
    /// Points for a card reaching a foundation.
    /// </summary>
    public int Score
    {
        get { return 10; }
    }

    public SideType Side
    {
        get { return side; }
        set
        {
            side = value;
            ShowSide();
        }
    }

    bool IsRed
    {
        get { return Suit == SuitType.Heart || Suit == SuitType.Diamond; }
    }

    void Awake()
    {
        ThemeCtrl.CheckTheme += ShowSide;
        GameCtrl.CheckMove += CheckMove;
    }

    void OnDestroy()
    {
        ThemeCtrl.CheckTheme -= ShowSide;
        GameCtrl.CheckMove -= CheckMove;
    }

    void ShowSide()
    {
        // Face images are numbered 1-52 by suit, then point. For example, Heart (2) with point 5
        // gives (2-1)*13+5 = 18.
        if (side == SideType.obverse)
            CardImg.sprite = SpriteManager.Load(string.Format("CardsImg/{0}/{1}.png", ThemeCtrl.FrontThemeID, ((int)Suit - 1) * 13 + Point));
        else
            CardImg.sprite = SpriteManager.Load(string.Format("CardsImg/back/{0}.png", ThemeCtrl.BackThemeID));
    }

    public void Set(SuitType _suit, int _point)
    {
        Suit = _suit;
        Point = _point;
        ShowSide();
    }

    /// <summary>
    /// 翻牌，带翻转动画
    /// </summary>
    public void ChangeSide(SideType _side)
    {
        Side = _side;
        CardImg.transform.DOKill();
        // DOKill drops any unfinished flip. The image then grows from a horizontal squash (x 0.1)
        // back to full size over 0.15 s.
        CardImg.transform.DOScale(Vector3.one, 0.15f).ChangeStartValue(new Vector3(0.1f, 1, 1));
    }

    /// <summary>
    /// Foundations take an ace when empty, else the next point of their suit; the tableau takes a
    /// king when empty, else a card one lower of the other colour on a face-up card.
    /// </summary>
    public bool CheckFit(Stack _stack)
    {
        Cards last = _stack.GetLastCard();
        if (_stack.Type == StackType.Recovery)
        {
            // ChildrenList holds the cards moving with this one, so only a lone card may go to a
            // foundation.
            if (ChildrenList.Count > 0)
                return false;
            if (last == null)
                return Point == 1;
            // For example, a foundation topped by the 4 of hearts takes only the 5 of hearts.
            return last.Suit == Suit && last.Point + 1 == Point;
        }
        if (_stack.Type == StackType.Base)
        {
            if (last == null)
                return Point == 13;
            // For example, a black 6 fits on a face-up red 7, but not on a red 8 or a black 7.
            return last.Side == SideType.obverse && NextTo(last);
        }
        return false;
    }

    /// <summary>
    /// Whether this card could sit on the given card in the tableau.
    /// </summary>
    public bool NextTo(Cards _card)
    {
        return _card.Point == Point + 1 && _card.IsRed != IsRed;
    }

    /// <summary>
    /// Moves this card and the run above it to a pile; a tableau card left face down on top turns up.
    /// </summary>
    public void MoveStackTo(Stack _stack, bool _turn = false)
    {
        // Any move still under way lands first, so its parenting under the old pile finishes
        // before the card leaves that pile.
        CheckMove();
        // The cache is never recorded here, so after a drag LastStack still names the pile the
        // drag began on. OnPointerUp scores against that pile or returns the card to it.
        if (CurrentStack != GameCtrl.instance.CacheStack)
            LastStack = CurrentStack;
        CurrentStack.RemoveCards(this);
        // Refresh and Initial piles get backs, and Refresh2 and foundation piles get faces. The
        // tableau and the cache keep the card's side.
        if (_stack.Type == StackType.Refresh || _stack.Type == StackType.Initial)
            TurnTo(SideType.reverse, _turn);
        else if (_stack.Type == StackType.Refresh2 || _stack.Type == StackType.Recovery)
            TurnTo(SideType.obverse, _turn);
        _stack.AddCards(this);
        MoveCount++;
        // Only drawing and taking the waste back leave the hint's stock and waste marks standing.
        if (_stack.Type != StackType.Cache && !(IsDrawPile(_stack) && IsDrawPile(LastStack)))
        {
            Bo_Tip = false;
            Stack.ClearTipSign();
        }

        // Drags into the cache and deals skip the turn-up pass below.
        if (_stack.Type == StackType.Cache || GameCtrl.bo_Dealing)
            return;
        foreach (Stack s in GameCtrl.instance.BaseStack)
        {
            // Each such turn is logged in HandleList by the pile's StrID and, outside Vegas mode,
            // scores 5.
            if (s.CardsList.Count > 0 && s.GetLastCard().Side == SideType.reverse)
            {
                s.OpenLastCard();
                GameCtrl.HandleList.Add(s.StrID); // 翻牌记录
                if (!SetCtrl.VegasMode)
                    GameCtrl.Score += 5;
            }
        }
    }

    static bool IsDrawPile(Stack _stack)
    {
        return _stack.Type == StackType.Refresh || _stack.Type == StackType.Refresh2;
    }

    void TurnTo(SideType _side, bool _anim)
    {
        if (side == _side)
            return;
        if (_anim)
            ChangeSide(_side);
        else
            Side = _side;
    }

    /// <summary>
    /// A moving card lands at once.
    /// </summary>
    public void CheckMove()
    {
        if (TargetPos == Vector3.zero)
            return;
        transform.DOKill();
        FinishMove(true);
    }

    public void FinishMove(bool _snap)
    {
        // With _snap false, the card stays where its tween left it. Either way, it and its carried
        // cards are reparented under CurrentStack, and the group ends when ChildrenList is
        // cleared.
        if (_snap)
            transform.position = TargetPos;
        TargetPos = Vector3.zero;
        transform.SetParent(CurrentStack.transform);
        foreach (Cards c in ChildrenList)
            c.transform.SetParent(CurrentStack.transform);
        ChildrenList.Clear();
        if (CurrentStack.Type == StackType.Base)
            CurrentStack.CheckOffset();
    }

    public void SuccessAnim(int _id)
    {
        transform.DOKill();
        // Id 0 drops the card 10 units, id 1 flies it to a random point in x -5..12 and y -8..8,
        // and any other id sends it to the Refresh pile.
        if (_id == 0)
            transform.DOMoveY(transform.position.y - 10, 1f).SetEase(Ease.InOutSine);
        else if (_id == 1)
            transform.DOMove(new Vector3(Random.Range(-5f, 12f), Random.Range(-8f, 8f), 0), 1.5f).SetEase(Ease.OutCubic);
        else
            transform.DOMove(GameCtrl.instance.RefreshStack.transform.position, 0.5f).SetEase(Ease.OutQuint);
    }

    //---------------- 拖拽 ----------------

    public void OnPointerDown(PointerEventData eventData)
    {
        // No drag starts before the game starts, during a deal, during another drag, or while the
        // cache still holds cards.
        if (!GameCtrl.bo_start || GameCtrl.bo_Dealing || GameCtrl.bo_move || GameCtrl.instance.CacheStack.CardsList.Count > 0)
            return;
        if (side == SideType.reverse || CurrentStack.Type == StackType.Refresh || CurrentStack.Type == StackType.Initial)
            return;
        // Only a tableau card may carry the cards above it.
        if (CurrentStack.Type != StackType.Base && CurrentStack.GetLastCard() != this)
            return;

        // The card and its run wait in the cache while dragged. Offset is the card's position
        // minus the pointer's world point.
        MoveStackTo(GameCtrl.instance.CacheStack);
        GameCtrl.Offset = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        GameCtrl.TargetCard = transform;
        GameCtrl.bo_move = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!GameCtrl.bo_move || GameCtrl.TargetCard != transform)
            return;
        GameCtrl.bo_move = false;

        Stack from = LastStack;
        Stack to = GameCtrl.instance.FindClosetStack(this);
        // A drop on its own pile, or on a pile it doesn't fit, goes back with no step, score or
        // record.
        if (to == from || !CheckFit(to))
        {
            MoveStackTo(from); // 放回原处，不记步
            return;
        }

        GameCtrl.Step++;
        // The record is the target's StrID, then the source's StrID, then the number of cards
        // moved, so a card carrying two others adds 3.
        GameCtrl.HandleList.Add(to.StrID + from.StrID + (ChildrenList.Count + 1));
        if (!SetCtrl.VegasMode)
        {
            // In classic scoring, a drop on a foundation gives +10, a move from Refresh2 to the
            // tableau gives +5, and a move from a foundation back to the tableau gives -15.
            if (to.Type == StackType.Recovery)
                GameCtrl.Score += Score;
            else if (from.Type == StackType.Refresh2)
                GameCtrl.Score += 5;
            else if (from.Type == StackType.Recovery)
                GameCtrl.Score -= 15;
        }
        AudioManager.Play(4);
        // This runs after ChildrenList.Count is read above, because MoveStackTo can land a move
        // and clear that list.
        MoveStackTo(to);
        if (!SceneManager.instance.ForbidClickObj.activeSelf) // 胜利动画中不再显示
            GameCtrl.instance.CheckRecoveryBtn();
    }
}
