/*
 * Models one card pile, whose role is picked by Type, and keeps CardsList ordered from bottom to
 * top. AddCards and RemoveCards move cards together with any cards riding on a dragged card
 * through ChildrenList, and they update scoring. AddCards also ends the game when every Recovery
 * pile ends on a 13. Base piles flip their top card when GameCtrl raises DealFinish, and they
 * space reverse and obverse cards with offsets that CheckOffset shrinks to fit. RefreshCards,
 * RecoveryCards and CancelRecoveryCards move cards between GameCtrl's RefreshStack and
 * RefreshStack2 and log HandleList entries, while CheckCardPos fans out the top RefreshStack2
 * cards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using StackType = Stack.StackType;

public class Stack : MonoBehaviour, ICanvasRaycastFilter
{
    public string StrID;   // 编号

    public StackType Type; // 卡堆类型

    /// <summary>
    /// Vertical step from a reverse card to the card above it; Spacing, CheckOffset and
    /// CheckBaseCardsPos all read it.
    /// </summary>
    private float OffsetResverse = -0.2f; // 上下牌之间间隔（翻开牌）
    /// <summary>
    /// Step from an obverse card to the card above it; CheckOffset rewrites it but never lets it
    /// get wider than 0.55.
    /// </summary>
    private float OffsetObverse = -0.55f; // 上下牌之间间隔（未翻开）

    /// <summary>
    /// Index 0 is the lowest card and the last element is the top card that GetLastCard returns.
    /// </summary>
    public List<Cards> CardsList = new List<Cards>();

    // 海拔
    float Spacing
    {
        get
        {
            // Only Base piles fan downward, and every other type stacks cards on one point with
            // offset 0. The gap depends on the side of the current top card, because the next card
            // goes below it.
            if (Type == StackType.Base && CardsList.Count > 0)
            {
                if (GetLastCard().Side == Cards.SideType.reverse)
                    return OffsetResverse;
                else
                    return OffsetObverse;
            }
            else
                return 0;
        }
    }

    public enum StackType
    {
        Initial, Base, Recovery, Refresh, Refresh2, Cache, // 初始区、基础区、恢复区、刷新1、刷新2、缓存区
    }

    /// <summary>
    /// While GameCtrl.bo_Dealing is set, the pile fails UI raycast filtering, so it can't be
    /// clicked or dropped on during a deal.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return !GameCtrl.bo_Dealing; // 发牌中禁用卡堆射线投射
    }

    private void OnEnable()
    {
        // Only Base piles subscribe; unsubscribing in OnDisable stops a disabled pile from being
        // flipped by a later deal.
        if (Type == StackType.Base)
            GameCtrl.DealFinish += OpenLastCard;
    }

    private void OnDisable()
    {
        if (Type == StackType.Base)
            GameCtrl.DealFinish -= OpenLastCard;
    }

    /// <summary>
    /// 下一张卡的位置
    /// </summary>
    public Vector3 AddCardPos
    {
        get
        {
            // An empty pile puts the next card at its own position, the same fallback that
            // GetLastCardPos uses.
            if (CardsList.Count == 0)
                return transform.position;
            else
            {
                // A nonzero TargetPos, set in AddCards, is used in place of where the top card is
                // drawn now, so stacking works while a tween is still running. Vector3.zero counts
                // as having no target.
                if (GetLastCard().TargetPos != Vector3.zero)
                    return GetLastCard().TargetPos + new Vector3(0, Spacing, 0);
                else
                {
                    if (GetLastCard().transform.parent.name.StartsWith("Cards")) // 之前顶端卡牌已有GameObject时
                        GetLastCard().transform.parent.GetComponent<Cards>().CheckMove(); // 顶端卡牌重置GameObject
                    return GetLastCardPos() + new Vector3(0, Spacing, 0);
                }
            }
        }
    }

    /// <summary>
    /// 加卡
    /// </summary>
    public void AddCards(Cards _card)
    {
        // Read before the card joins the list, so the slot is measured from the previous top card
        // and its Spacing.
        Vector3 _position = AddCardPos; // 设置顶端卡牌位置
        CardsList.Add(_card);
        _card.CurrentStack = this; // 标记当前堆

        if (_card.ChildrenList.Count > 0) // 若被拖拽卡牌下有卡牌跟随
        {
            for (int i = 0; i < _card.ChildrenList.Count; i++) // 遍历跟随的卡牌
            {
                // A Cache pile lists only the dragged card; its followers just point at this pile
                // through CurrentStack.
                if (Type != StackType.Cache)
                    CardsList.Add(_card.ChildrenList[i]); // 将这下跟随的卡牌加入列表（暗部）
                _card.ChildrenList[i].CurrentStack = this; // 标记堆
            }
        }

        // 设置类型位置
        if (Type == StackType.Initial)
        {
            // Initial pile cards sit exactly on the pile's own transform.
            _card.transform.SetParent(transform);
            _card.transform.localScale = Vector3.one;
            _card.transform.localPosition = Vector3.zero;
        }
        else if (Type == StackType.Cache)
        {
            _card.transform.SetParent(transform);
            _card.transform.localScale = Vector3.one;
        }
        else if (Type == StackType.Refresh2)
        {
            // RefreshStack2 cards are placed by local position in CheckCardPos, not at the
            // world-space slot computed above.
            _card.transform.SetParent(transform);
            _card.transform.localScale = Vector3.one;
            CheckCardPos(); // 刷新2重置卡牌位置
            if (_card.LastStack.Type == StackType.Base)
                _card.LastStack.CheckOffset(); // 刷新2牌所在上一堆为底牌堆，需要重置位置
        }
        else
        {
            // Base, Recovery and Refresh cards are parented to the cache pile's transform and
            // tweened in world space. TargetPos is recorded first so a following AddCards call can
            // stack on the destination.
            _card.transform.SetParent(GameCtrl.instance.CacheStack.transform);
            _card.transform.localScale = Vector3.one;
            _card.TargetPos = _position; // 位置移到下一个卡牌

            _card.transform.DOKill(); // 打断卡牌所有动画
            // A card within 0.1 units snaps into place instead of tweening. Both paths end in
            // FinishMove(true); the tween path calls it only after its 0.2 s run.
            if (MyFunction.Distance(_card.transform.position, _position) > 0.1f) // 若不在目标位置
                _card.transform.DOMove(_position, 0.2f).OnComplete(() => _card.FinishMove(true)); // 移到目标位置，完成移动
            else
            {
                _card.transform.position = _position; // 卡牌位置等于目标位置
                _card.FinishMove(true);
            }
        }

        // 挑战模式
        if (Type == StackType.Recovery && GameCtrl.bo_start)
        {
            // Scoring happens only on Recovery piles after GameCtrl.bo_start, so the deal scores
            // nothing. Championship scoring takes precedence over the Vegas +5.
            if (ChampionshipCtrl.Bo_Battle)
                ChampionshipCtrl.AddScore(_card);
            else if (SetCtrl.VegasMode)
                GameCtrl.VegasScore += 5; // 拉斯维加斯模式
        }

        // 刷新2卡牌消失
        if (GameCtrl.Draw == 3)
        {
            // In draw-three, the recovery button is hidden once the two refresh piles hold more
            // than one card between them. GetCard re-checks it when the total drops back to one or
            // zero.
            if (Type == StackType.Refresh || Type == StackType.Refresh2)
            {
                if (GameCtrl.instance.RefreshStack.CardsList.Count + GameCtrl.instance.RefreshStack2.CardsList.Count > 1 && GameCtrl.instance.Btn_RecoveryCards.activeSelf)
                    GameCtrl.instance.Btn_RecoveryCards.SetActive(false); // 当牌堆中卡牌数量>1 且 刷新按钮开启，则关闭刷新按钮
            }
        }

        // 若加入恢复区
        if (Type == StackType.Recovery && _card.Point == 13)
        {
            // All four RecoveryStack entries must be non-empty and end on a 13. For example, piles
            // ending 13, 13, 12, 13 return at i = 2 and nothing happens.
            for (int i = 0; i < 4; i++)
            {
                // 若有某区未加入牌或最后一张牌点数不为K，返回
                if (GameCtrl.instance.RecoveryStack[i].CardsList.Count == 0 || GameCtrl.instance.RecoveryStack[i].GetLastCard().Point != 13)
                    return;
            }
            // 若所有区最后Point都为13
            if (ChampionshipCtrl.Bo_Battle)
                BattleData.Finish(0);
            else
                GameCtrl.instance.SuccessAnim();
        }
        return;
    }

    /// <summary>
    /// 移除卡
    /// </summary>
    public void RemoveCards(Cards _card)
    {
        int CardIndex = this.CardsList.IndexOf(_card);
        if (Type == StackType.Cache)
            this.CardsList.RemoveAt(CardIndex);
        else
        {
            // Every card from _card upward leaves the list, and each card above _card is
            // reparented to it and appended to its ChildrenList. Example: removing B from [A, B,
            // C, D] leaves [A] and adds C and D to B.ChildrenList.
            int count = this.CardsList.Count;
            for (int i = CardIndex; i < count; i++)
            {
                if (i > CardIndex)
                {
                    // Each RemoveAt shifts the next card down into CardIndex, so that slot always
                    // holds the next card to detach. The loop bound uses the count taken before
                    // any removal.
                    this.CardsList[CardIndex].CheckMove();
                    this.CardsList[CardIndex].transform.parent = _card.transform; // 移除卡之下的所有卡GameObject变为移除卡的子物体
                    _card.ChildrenList.Add(this.CardsList[CardIndex]); // 将移除卡之下的所有卡加入其ChildrenList
                }
                this.CardsList.RemoveAt(CardIndex);
            }
        }
        // 挑战
        if (ChampionshipCtrl.Bo_Battle && Type == StackType.Recovery)
            ChampionshipCtrl.ReduceScore(_card); // 减分
        // Vegas mode takes back the 5 points that AddCards grants whenever a card leaves a
        // Recovery pile after the game has started.
        if (SetCtrl.VegasMode && Type == StackType.Recovery && GameCtrl.bo_start)
            GameCtrl.VegasScore -= 5; // 拉斯维加斯模式
    }

    /// <summary>
    /// 获取一张卡
    /// </summary>
    public void GetCard(Cards _card)
    {
        // Takes exactly one card, without followers, and parks it in GameCtrl's CacheStack, which
        // as a Cache pile only reparents and lists it.
        int iCardIndex = this.CardsList.IndexOf(_card);
        _card.CheckMove();
        this.CardsList.RemoveAt(iCardIndex);
        GameCtrl.instance.CacheStack.AddCards(_card);

        // The pile that lost the card is laid out again: a Base pile recomputes CheckBasePosY, and
        // RefreshStack2 re-fans the cards it still holds.
        if (Type == StackType.Base)
            this.CheckBaseCardsPos();
        else if (Type == StackType.Refresh2)
            this.CheckCardPos(); // 刷新2区牌堆 移除一张牌也得移位

        // A reverse card is flipped to obverse as it moves. If it was the bottom card (index 0)
        // and no deal is running, CheckRecoveryBtn runs again unless the button is already
        // showing.
        if (_card.Side == Cards.SideType.reverse)
        {
            _card.ChangeSide(Cards.SideType.obverse); // 移动时卡变正面
            if (iCardIndex == 0 && !GameCtrl.bo_Dealing && !GameCtrl.instance.Btn_RecoveryCards.activeSelf)
                GameCtrl.instance.CheckRecoveryBtn();
        }

        // Vegas mode reaches this check even in draw-one.
        if (GameCtrl.Draw == 3 || SetCtrl.VegasMode) // 若抽三（包括拉斯维加斯模式）
        {
            if (Type == StackType.Refresh || Type == StackType.Refresh2)
            {
                if (GameCtrl.instance.RefreshStack.CardsList.Count + GameCtrl.instance.RefreshStack2.CardsList.Count <= 1)
                    GameCtrl.instance.CheckRecoveryBtn(); // 当牌堆中卡牌数量<=1 则开启刷新按钮
            }
        }
    }

    /// <summary>
    /// 随机抽一张牌
    /// </summary>
    public Cards GetRandomCard()
    {
        // Random.Range with ints excludes the upper bound, so any index from 0 to Count - 1 can be
        // picked; the pile needs at least one card.
        Cards card = CardsList[Random.Range(0, CardsList.Count)];
        CardsList.Remove(card);
        return card;
    }

    /// <summary>
    /// 获取第一张卡
    /// </summary>
    public Cards GetFirstCard()
    {
        // Takes the card at index 0, the bottom of the pile, so the pile must hold at least one
        // card.
        Cards card = CardsList[0];
        CardsList.Remove(card);
        return card;
    }

    /// <summary>
    /// 检查该堆是否为空
    /// </summary>
    public bool IfClear()
    {
        // Only the bottom card is checked: the pile counts as clear when it is empty or when that
        // card is obverse.
        if (CardsList.Count == 0)
            return true;
        else if (CardsList[0].Side == Cards.SideType.obverse)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 获取最后一张卡的位置
    /// </summary>
    public Vector3 GetLastCardPos()
    {
        if (CardsList.Count > 0)
            return CardsList[CardsList.Count - 1].transform.position;
        else
            return transform.position;
    }

    /// <summary>
    /// 获取最后一张卡
    /// </summary>
    public Cards GetLastCard()
    {
        // Returns null on an empty pile, which is why Spacing and AddCardPos test Count before
        // using it.
        if (CardsList.Count > 0)
            return CardsList[CardsList.Count - 1];
        else
            return null;
    }

    /// <summary>
    /// 刷卡时 找到第一张正面牌（不一定是最后一张）
    /// </summary>
    public Cards GetFirstOpenCard()
    {
        if (CardsList.Count > 0)
        {
            // Scans from the bottom up, so the lowest obverse card is returned; returns null when
            // no card is obverse.
            for (int i = 0; i < CardsList.Count; i++)
            {
                if (CardsList[i].Side == Cards.SideType.obverse)
                    return CardsList[i];
            }
            return null;
        }
        else
            return null;
    }

    /// <summary>
    /// 重置牌堆位置
    /// </summary>
    public void CheckOffset()
    {
        // Finds the lowest obverse card; the reverse cards below it keep the fixed OffsetResverse
        // step.
        int firstOpenCardIndex = -1;
        for (int i = 0; i < CardsList.Count; i++)
        {
            if (CardsList[i].Side == Cards.SideType.reverse)
                continue;
            else
            {
                firstOpenCardIndex = i;
                break;
            }
        }
        // The obverse step is stretched so that one step past the last card lands at world y = -3,
        // but it never gets wider than -0.55. Example: a pile at y = -1 with 2 reverse cards under
        // 10 obverse gives (-3 - (-1 - 0.4)) / 10 = -0.16. A pile at y = 1 with 2 reverse cards
        // under 3 obverse gives -1.2, which is clamped to -0.55.
        OffsetObverse = Mathf.Max(-0.55f, (-3f - (transform.position.y + firstOpenCardIndex * OffsetResverse)) / (CardsList.Count - firstOpenCardIndex));
        for (int i = 0; i < CardsList.Count; i++)
        {
            if (CardsList[i].Side == Cards.SideType.obverse)
            {
                // Only obverse cards move. Cards already within 0.01 units of their slot are
                // skipped, so settled cards don't get a new 0.1 s tween.
                float value = transform.position.y + OffsetResverse * firstOpenCardIndex + OffsetObverse * (i - firstOpenCardIndex);
                if (Mathf.Abs(CardsList[i].transform.position.y - value) * 100f >= 1f) // 若y值变化大于1像素
                    CardsList[i].transform.DOMoveY(value, 0.1f); // 做补间动画
            }
        }
    }

    /// <summary>
    /// 开启最后一张牌
    /// </summary>
    public void OpenLastCard()
    {
        // Runs through DealFinish for Base piles and sets Side directly.
        if (CardsList.Count > 0)
            CardsList[CardsList.Count - 1].Side = Cards.SideType.obverse;
        // Only a pile left with exactly one card, outside a deal, re-runs CheckRecoveryBtn, and
        // only while the button is hidden.
        if (!GameCtrl.bo_Dealing && CardsList.Count == 1 && !GameCtrl.instance.Btn_RecoveryCards.activeSelf)
            GameCtrl.instance.CheckRecoveryBtn(); // 只有初始区卡牌堆 翻开一张牌检查刷新按钮开启状况
    }

    /// <summary>
    /// 关闭最后一张牌
    /// </summary>
    public void CloseLastCard()
    {
        if (CardsList.Count > 0)
        {
            CardsList[CardsList.Count - 1].Side = Cards.SideType.reverse;
            // Turning a card back always hides the recovery button, as long as the pile had a card
            // to turn.
            GameCtrl.instance.Btn_RecoveryCards.SetActive(false);
        }
    }

    /// <summary>
    /// 检查基础区牌堆位置（翻牌负责人）
    /// </summary>
    private void CheckBaseCardsPos()
    {
        // CheckOffset runs first so OffsetObverse is current. Then each card's CheckBasePosY is
        // built upward from the pile's y, adding the step chosen by the side of the card beneath
        // it, as Spacing does.
        if (CardsList.Count == 0)
            return;
        CheckOffset(); // 重置牌堆位置
        CardsList[0].CheckBasePosY = transform.position.y;
        for (int i = 1; i < CardsList.Count; i++)
        {
            if (CardsList[i - 1].Side == Cards.SideType.reverse) // 若上一张牌打开
                CardsList[i].CheckBasePosY = CardsList[i - 1].CheckBasePosY + OffsetResverse;
            else
                CardsList[i].CheckBasePosY = CardsList[i - 1].CheckBasePosY + OffsetObverse;
        }
    }

    /// <summary>
    /// 刷新（开启暗部区 将暗部区堆中多张牌移入翻开牌区）
    /// </summary>
    public void RefreshCards()
    {
        // When cards remain, the top one (or up to three in draw-three) moves to RefreshStack2;
        // otherwise RecoveryCards brings RefreshStack2 back. A tap is ignored while the top card
        // is still tweening, before Step or HandleList change.
        if (CardsList.Count > 0) // 暗部区仍有牌
        {
            // 最后一张牌正在移动时，拒绝刷新
            if (DOTween.IsTweening(CardsList[CardsList.Count - 1].transform))
                return;

            // Step and the sound count once per refresh, even when three cards move.
            GameCtrl.Step++; // 记录操作步骤
            AudioManager.Play(8, false); // 播放刷新音效
            if (GameCtrl.Draw == 1)  // 玩法：抽一
            {
                GameCtrl.HandleList.Add("CB1"); // 暗部与Stack6进行一次交互
                CardsList[CardsList.Count - 1].MoveStackTo(GameCtrl.instance.RefreshStack2, true); // 移动最上层卡
            }
            else // 玩法：抽三
            {
                // HandleList gets one CB entry per card actually moved. With two cards left it
                // gets CB1 and CB2, and the third pass does nothing.
                for (int i = 0; i < 3; i++) // 循环三次
                {
                    if (CardsList.Count > 0) // 在有牌的情况下
                    {
                        GameCtrl.HandleList.Add("CB" + (i + 1)); // 暗部区与Stack6进行三次交互
                        CardsList[CardsList.Count - 1].MoveStackTo(GameCtrl.instance.RefreshStack2, true); // 移动卡牌
                    }
                }
            }
        }
        else // 暗部区无牌可刷，还原卡牌
            RecoveryCards();
    }

    /// <summary>
    /// 还原卡牌
    /// </summary>
    public void RecoveryCards()
    {
        // 挑战模式，开启任务完成未点击按钮
        if (ChampionshipCtrl.Bo_Battle && !GameCtrl.instance.BtnFinish.activeSelf)
            GameCtrl.instance.BtnFinish.SetActive(true);

        // 拉斯维加斯模式
        if (SetCtrl.VegasMode)
        {
            // Vegas draw-one never recycles. Vegas draw-three recycles only while
            // RefreshCardsCount is below 2, which allows two passes. BtnFinish is still shown
            // before this return.
            if (GameCtrl.Draw == 1 || GameCtrl.RefreshCardsCount >= 2)
                return;
        }

        // The counter rises even when RefreshStack2 is empty, while BC is logged only when there
        // are cards to move.
        GameCtrl.RefreshCardsCount++; // 刷新次数增加一次

        if (GameCtrl.instance.RefreshStack2.CardsList.Count > 0)
            GameCtrl.HandleList.Add("BC"); // 在有牌的情况下 开启暗部交互 暗部与Stack6一次交互步骤

        // Each pass takes RefreshStack2's top card, so the loop ends only because MoveStackTo
        // takes that card out of RefreshStack2's list.
        while (GameCtrl.instance.RefreshStack2.CardsList.Count > 0) // 在有牌的情况下
            GameCtrl.instance.RefreshStack2.CardsList[GameCtrl.instance.RefreshStack2.CardsList.Count - 1].MoveStackTo(GameCtrl.instance.RefreshStack, false); // 最上层牌回到暗部
    }

    /// <summary>
    /// 撤回时 卡牌回到刷新2区
    /// </summary>
    public void CancelRecoveryCards()
    {
        // Undoes RecoveryCards: it lowers RefreshCardsCount and moves every RefreshStack card back
        // onto RefreshStack2, top card first.
        GameCtrl.RefreshCardsCount--; // 刷新次数-1
        while (GameCtrl.instance.RefreshStack.CardsList.Count > 0) // 暗部牌堆中有牌
            GameCtrl.instance.RefreshStack.CardsList[GameCtrl.instance.RefreshStack.CardsList.Count - 1].MoveStackTo(GameCtrl.instance.RefreshStack2, false); // 最上层牌回到刷新2区
    }

    /// <summary>
    /// 判断暗部区、跟随区是否当前刷抽粉色背景标记均为粉色
    /// </summary>
    public static bool Bo_AllTip
    {
        get
        {
            // True only when every card in both refresh piles has Bo_Tip set; two empty piles also
            // give true.
            foreach (Cards item in GameCtrl.instance.RefreshStack.CardsList)
            {
                if (!item.Bo_Tip)
                {
                    return false;
                }
            }
            foreach (Cards item in GameCtrl.instance.RefreshStack2.CardsList)// 遍历二区卡牌
            {
                if (!item.Bo_Tip)// 不为标记
                    return false; // 返回false
            }
            return true; // 两区卡牌均为标记
        }
    }

    /// <summary>
    /// 刷抽时标记暗部、跟随区卡牌
    /// </summary>
    public void TipSign()
    {
        // 循环为主，传入值为辅
        for (int i = 1; i <= GameCtrl.Draw; i++) // 循环抽几次
        {
            // Marks the top Draw cards of this pile. Example: Draw 3 with 2 cards marks indexes 1
            // and 0 and skips i = 3.
            if (CardsList.Count >= i)// 肯定要至少反序移动标记的张数（有数量标记的张数与总张数比较）
                CardsList[CardsList.Count - i].Bo_Tip = true;
        }
    }

    /// <summary>
    /// 刷新还原时 清除暗部、跟随区卡牌标记
    /// </summary>
    public static void ClearTipSign()
    {
        // Static and reads GameCtrl.instance, so it clears both refresh piles whatever pile
        // triggers it.
        foreach (Cards item in GameCtrl.instance.RefreshStack.CardsList)
        {
            item.Bo_Tip = false;
        }
        foreach (Cards item in GameCtrl.instance.RefreshStack2.CardsList)
        {
            item.Bo_Tip = false;
        }
    }

    /// <summary>
    /// 获取刷新2区下一张卡牌的位置
    /// </summary>
    public Vector3 Refresh2AddPos()
    {
        // Local x slots step by 40 for the first, second and third-or-later card: -80, -40, 0
        // right-handed and 4, 44, 84 left-handed. These are the same slots CheckCardPos fans to.
        int count = CardsList.Count;
        if (count == 0)
        {
            if (!SetCtrl.LeftHand)
                return new Vector3(-80, 0, 0);
            else
                return new Vector3(4, 0, 0);
        }
        else if (count == 1)
        {
            if (!SetCtrl.LeftHand)
                return new Vector3(-40, 0, 0);
            else
                return new Vector3(44, 0, 0);
        }
        else
        {
            if (!SetCtrl.LeftHand)
                return new Vector3(0, 0, 0);
            else
                return new Vector3(84, 0, 0);
        }
    }

    /// <summary>
    /// 刷新2卡牌位置检查
    /// </summary>
    public void CheckCardPos()
    {
        if (CardsList.Count == 0)
            return;

        int count = CardsList.Count;
        for (int i = 1; i <= count; i++)
        {
            // i counts from the top, so i = 1 is the top card, which always takes the rightmost
            // occupied slot.
            Cards card = CardsList[count - i]; // 从最后一张牌开始
            Vector3 pos;
            // One or two cards fill slots starting from -80 (4 left-handed), matching where
            // Refresh2AddPos placed them.
            if (count == 1) // 若只剩1张
            {
                if (!SetCtrl.LeftHand)
                    pos = new Vector3(-80, 0, 0);
                else
                    pos = new Vector3(4, 0, 0);
                // 位置移动方式2：动画
                card.transform.DOKill();
                // Tween time is the distance divided by GameCtrl.MoveSpeed and by 100, but never
                // less than 0.15 s. DOKill first stops any earlier move on the card.
                card.transform.DOLocalMove(pos, Mathf.Max(0.15f, MyFunction.Distance(card.transform.localPosition, pos) / GameCtrl.MoveSpeed / 100f));
            }
            else if (count == 2) // 若剩2张
            {
                if (i == 1)
                {
                    if (!SetCtrl.LeftHand)
                        pos = new Vector3(-40, 0, 0);
                    else
                        pos = new Vector3(44, 0, 0);
                    // 位置移动方式2：动画
                    card.transform.DOKill();
                    card.transform.DOLocalMove(pos, Mathf.Max(0.15f, MyFunction.Distance(card.transform.localPosition, pos) / GameCtrl.MoveSpeed / 100f));
                }
                else
                {
                    if (!SetCtrl.LeftHand)
                        pos = new Vector3(-80, 0, 0);
                    else
                        pos = new Vector3(4, 0, 0);
                    // 位置移动方式2：动画
                    card.transform.DOKill();
                    card.transform.DOLocalMove(pos, Mathf.Max(0.15f, MyFunction.Distance(card.transform.localPosition, pos) / GameCtrl.MoveSpeed / 100f));
                }
            }
            else
            {
                // With three or more cards, Mathf.Min(2, i - 1) puts the top card at 0, the next
                // at -40 and all lower cards on -80 (84, 44 and 4 left-handed).
                if (!SetCtrl.LeftHand)
                    pos = new Vector3(-40 * Mathf.Min(2, i - 1), 0, 0);
                else
                    pos = new Vector3(84 - 40 * Mathf.Min(2, i - 1), 0, 0);
                if (card.transform.localPosition != pos || i <= 3) // 当位置不同，直接变卡牌位置 或 前3张牌 都移动轨迹（这里从第4张牌开始其实不用重置，值还是和之前相同）
                {
                    // 位置移动方式2：动画
                    card.transform.DOKill();
                    card.transform.DOLocalMove(pos, Mathf.Max(0.15f, MyFunction.Distance(card.transform.localPosition, pos) / GameCtrl.MoveSpeed / 100f));
                }
            }
        }
    }
}
