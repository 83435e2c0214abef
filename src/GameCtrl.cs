/*
 * Runs one game of solitaire on a Unity board. It builds the 52 card objects once and deals them
 * into seven base stacks of one to seven cards plus a 24-card stock. Step count, score, Vegas
 * money and elapsed time live in static properties whose setters also refresh the on-screen text.
 * Deals come from random picks, from a two-characters-per-card deck string, or from preset decks
 * in DataManager, and every path ends in the same 28-then-24 loop before raising DealFinish and
 * setting bo_start. Undo replays entries of the static HandleList, hints scan the stacks for legal
 * moves and cycle through them, and the prop and auto-collect features push the next needed card
 * onto a RecoveryStack.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameCtrl : SceneCtrl
{
    /// <summary>
    /// Set in Awake. The static Step, Score, VegasScore, GameTime and TipCD setters write through
    /// it, so none of them may be assigned before this object has woken.
    /// </summary>
    public static GameCtrl instance;

    /// <summary>
    /// Cards turned per stock draw, treated below as 1 or 3 (CardsGroup1Array versus
    /// CardsGroup3Array, the Draw == 3 test in CheckRecoveryBtn). A championship battle takes
    /// precedence over a daily challenge; outside both, the saved "ThreeCard" preference is read,
    /// defaulting to 1.
    /// </summary>
    public static int Draw
    {
        get
        {
            if (ChampionshipCtrl.Bo_Battle)
                return ChampionshipCtrl.Draw;
            else if (DailyChallengeCtrl.Bo_Daily)
                return DailyChallengeCtrl.Draw;
            else
                return PlayerPrefs.GetInt("ThreeCard", 1);
        }
    }

    public static float MoveSpeed = 12;
    /// <summary>
    /// Marks a card being dragged. While it and bo_start are true, Update keeps TargetCard under
    /// the pointer and idle hint time stops counting.
    /// </summary>
    public static bool bo_move = false;
    /// <summary>
    /// Raised only after a deal finishes, and cleared by GameInit and QuitBattle. It gates the
    /// clock, dragging, Vegas total bookkeeping and the auto-collect loop.
    /// </summary>
    public static bool bo_start = false;
    /// <summary>
    /// Move history for undo, newest last. A one-character entry is a card flip, "BC" and
    /// "CB&lt;n&gt;" are stock/waste entries, and anything else is source code, destination code
    /// (as in GetStack) and a decimal card count. Cleared at each new game and after a prop move.
    /// </summary>
    public static List<string> HandleList = new List<string>();

    /// <summary>
    /// Pairs a candidate card with the stack it could move to. Tip collects these into TipList2 and
    /// keeps a copy in TipList1 to cycle through.
    /// </summary>
    private class TipContent
    {
        public Cards TipCard;
        public Stack TipStack;
        public TipContent()
        { }
        public void Set(Cards _c, Stack _s)
        {
            TipCard = _c;
            TipStack = _s;
        }
    }

    /// <summary>
    /// Pause between the last dealt card and DealFinish in each deal coroutine.
    /// </summary>
    float DealTime = 0.2f;

    /// <summary>
    /// Stock recycles in the current game, reset by GameInit. In Vegas mode, 2 or more lets Tip
    /// treat the game as stuck once no move is found.
    /// </summary>
    [HideInInspector]
    public static int RefreshCardsCount;

    /// <summary>
    /// Added to the pointer's world position in Update while a card is dragged.
    /// </summary>
    [HideInInspector]
    public static Vector3 Offset;

    /// <summary>
    /// The current deal as text, two characters per card: the rank (1-9, T, J, Q or K) and then the
    /// suit number, 104 characters in all. IEDeal writes it during a random deal so that
    /// DealCards(2) can replay the same deal through IEReDeal.
    /// </summary>
    [HideInInspector]
    public static string CardsDeck;

    public Cards CardsPref;

    public CardsTip CardTipPref;

    /// <summary>
    /// Holds all 52 card objects between deals. The deal coroutines take cards from it, and
    /// DealCards returns every card here first.
    /// </summary>
    public Stack InitialStack;

    public Stack RefreshStack;
    public Stack RefreshStack2;
    /// <summary>
    /// While this stack holds any card, the menu, undo, prop and collect buttons do nothing. Its
    /// transform is also handed to hint ghosts.
    /// </summary>
    public Stack CacheStack;

    public Stack[] RecoveryStack;

    public Stack[] BaseStack;

    public GameObject Btn_RecoveryCards;

    //-------- Record Text ---------------'

    public Text TextStep;
    public static int step;
    /// <summary>
    /// Every change, including the increment on undo and prop use, zeroes TipCD, so the automatic
    /// hint waits for a new idle period.
    /// </summary>
    public static int Step
    {
        get { return step; }
        set
        {
            step = value;
            TipCD = 0;
            instance.TextStep.text = value.ToString();
        }
    }

    public Text TextScore;
    public static int score;
    /// <summary>
    /// Shown only outside Vegas mode, where VegasScore owns the same label.
    /// </summary>
    public static int Score
    {
        get { return score; }
        set
        {
            score = value;
            if (!SetCtrl.VegasMode)
                instance.TextScore.text = value.ToString();
        }
    }

    public static int vegasscore;
    /// <summary>
    /// Ignored outside Vegas mode, leaving vegasscore unchanged. With the cumulative option the
    /// label shows the saved total, and once play has started the change from the previous value is
    /// added to it: going from -52 to -47 adds 5.
    /// </summary>
    public static int VegasScore
    {
        get { return vegasscore; }
        set
        {
            if (SetCtrl.VegasMode)
            {
                if (SetCtrl.VegasTotal)
                {
                    // bo_start is false inside GameInit, so the -52 assigned there is not added
                    // again; GameInit subtracts it from the total itself.
                    if (bo_start)
                        VegasTotalScore += value - vegasscore;
                    instance.TextScore.text = "$" + VegasTotalScore;
                }
                else
                    instance.TextScore.text = "$" + value;

                vegasscore = value;
            }
        }
    }
    /// <summary>
    /// Stored in PlayerPrefs, so it carries across sessions; every read and write goes straight to
    /// storage.
    /// </summary>
    public static int VegasTotalScore
    {
        get
        {
            return PlayerPrefs.GetInt("VegasTotalScore", 0);
        }
        set
        {
            PlayerPrefs.SetInt("VegasTotalScore", value);
        }
    }

    public Text TextTime;
    public static float gametime;
    public static float GameTime
    {
        get { return gametime; }
        set
        {
            gametime = value;
            // Casts to int before dividing, so 125.7 seconds shows as 02:05.
            instance.TextTime.text = ((int)value / 60).ToString("00") + ":" + ((int)value % 60).ToString("00");
        }
    }

    public static float tipcd;
    /// <summary>
    /// Idle seconds, counted up by Update. A value above 7 is never stored; it fires a silent hint
    /// instead. Tip (outside daily challenge 2) then sets the counter back to 0, so idle play gets
    /// a hint about every 7 seconds.
    /// </summary>
    public static float TipCD
    {
        get { return tipcd; }
        set
        {
            if (value > 7)
                instance.Tip(false);
            else
                tipcd = value;
        }
    }

    //------------------------------

    void Awake()
    {
        instance = this;
    }

    //------------- LeftHand -------------

    public Transform[] ChangeStack;
    public Transform[] Anchor;

    /// <summary>
    /// The transform Update drags. It must be set whenever bo_move is raised during play, because
    /// Update dereferences it.
    /// </summary>
    public static Transform TargetCard;

    /// <summary>
    /// Moves the four ChangeStack transforms between the two anchors at fixed local X positions for
    /// the chosen handedness. It then asks RefreshStack2 to recheck its card positions after its
    /// stack has moved.
    /// </summary>
    public void CheckLeftHand()
    {
        if (!SetCtrl.LeftHand)
        {
            ChangeStack[0].SetParent(Anchor[0]);
            ChangeStack[0].SetLocalPositionX(339);
            ChangeStack[1].SetParent(Anchor[1]);
            ChangeStack[1].SetLocalPositionX(261);
            ChangeStack[2].SetParent(Anchor[1]);
            ChangeStack[2].SetLocalPositionX(160);
            ChangeStack[3].SetParent(Anchor[1]);
            ChangeStack[3].SetLocalPositionX(261);
        }
        else
        {
            ChangeStack[0].SetParent(Anchor[1]);
            ChangeStack[0].SetLocalPositionX(-88);
            ChangeStack[1].SetParent(Anchor[0]);
            ChangeStack[1].SetLocalPositionX(396);
            ChangeStack[2].SetParent(Anchor[0]);
            ChangeStack[2].SetLocalPositionX(497);
            ChangeStack[3].SetParent(Anchor[0]);
            ChangeStack[3].SetLocalPositionX(396);
        }
        RefreshStack2.CheckCardPos();
    }
    //------------------------------------

    //------------- TimeMode -------------

    public void CheckTimeMode()
    {
        // Only shows or hides the clock; GameTime keeps counting either way.
        if (SetCtrl.TimeMode)
        {
            TextTime.gameObject.SetActive(true);
        }
        else
        {
            TextTime.gameObject.SetActive(false);
        }
    }

    //-------------------------------------

    void Start()
    {
        CheckLeftHand();
        CheckTimeMode();

        //创建牌
        for (int i = 0; i < 4; i++)
        {
            // Suits 1 to 4 and points 1 to 13 give the 52 cards. They are created once for the
            // scene's life and relabelled or redealt by every later deal.
            for (int j = 1; j < 14; j++)
            {
                Cards newcard = Instantiate(CardsPref, InitialStack.transform.position, Quaternion.identity);
                newcard.Set((Cards.SuitType)(i + 1), j);
                InitialStack.AddCards(newcard);
            }
        }
        ThemeCtrl.CheckTheme();

        GameInit();

        //開始發牌

        if (!PlayerPrefs.HasKey("FirstGame"))
        {
            // When the FirstGame key is absent, the explanation scene opens and the fixed deck
            // below is dealt through IEReDeal. Storing the key stops this from happening again.
            SceneManager.instance.OpenScene(SceneManager.SceneName.Explain);
            PlayerPrefs.SetInt("FirstGame", 0);
            CommentCtrl.Bo_Show = false;
            // Must be exactly 104 characters in the two-character format IEReDeal parses.
            CardsDeck = "K2K334243231511183J343416212Q461J48414T4K49363K182J2912272Q3T1137494T37364Q19223Q2522142J1T2715453448133";
            StartCoroutine(IEReDeal());
        }
        else
        {
            // Otherwise the saved GameTypeID decides the deal: 0 deals randomly through IEDeal,
            // and any other value plays a preset deck through IEDealLive.
            CommentCtrl.Bo_Show = !CommentCtrl.AlreadyComment;
            if (GameTypeID == 0)
                StartCoroutine(IEDeal());
            else
                StartCoroutine(IEDealLive());
        }

    }

    public override void OpenScene()
    {
        gameObject.SetActive(true);
    }

    void Update()
    {
        // Follows the pointer in world space, shifted by Offset, only while a drag is active and
        // play has started.
        if (bo_move && bo_start)
            TargetCard.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + Offset;

        // The clock and idle counter stop during the success animation. Idle time counts only when
        // automatic hints are on, nothing is dragged and the main scene is showing.
        if (bo_start && !Bo_SuccessAnim)
        {
            GameTime += Time.deltaTime;

            if (SetCtrl.ShowTip)
                if (bo_move == false && SceneManager.CurrentScene == SceneManager.SceneName.Main)
                    TipCD += Time.deltaTime;
        }

        // A click skips the success animation. Stopping by name works because SuccessAnim started
        // the coroutine with the same string; the Success scene then opens at once.
        if (Input.GetMouseButtonDown(0) && Bo_SuccessAnim)
        {
            Bo_SuccessAnim = false;
            StopCoroutine("IESuccess");
            SceneManager.instance.OpenScene(SceneManager.SceneName.Success);
        }
    }

    private bool Bo_SuccessAnim;

    public void SuccessAnim()
    {
        Btn_RecoveryCards.SetActive(false);
        SceneManager.instance.ForbidClick(true);
        StartCoroutine("IESuccess");
    }

    /// <summary>
    /// Expects each of the four RecoveryStacks to hold exactly 13 cards (indices 0 to 12).
    /// Including the 1 s lead-in and 2 s tail, variant 0 runs 1 + 52×0.1 + 4×0.3 + 2 = 9.4 s,
    /// variant 1 runs 1 + 4×0.1 + 2.5 + 2 = 5.9 s, and variant 2 runs 1 + 52×0.05 + 1.5 + 2 = 7.1
    /// s.
    /// </summary>
    IEnumerator IESuccess()
    {
        // Integer Random.Range excludes the maximum, so AnimID is 0, 1 or 2.
        int AnimID = Random.Range(0, 3);
        Bo_SuccessAnim = true;
        yield return new WaitForSeconds(1);
        Bo_ShowBoard = true;
        if (AnimID == 0)
        {
            for (int i = 3; i >= 0; i--)
            {
                for (int j = 12; j >= 0; j--)
                {
                    RecoveryStack[i].CardsList[j].SuccessAnim(AnimID);
                    yield return new WaitForSeconds(.1f);
                }
                yield return new WaitForSeconds(.3f);
            }
        }
        else if (AnimID == 1)
        {
            // All 13 cards of a stack start together, with stacks starting 0.1 s apart.
            for (int i = 3; i >= 0; i--)
            {
                for (int j = 0; j < 13; j++)
                {
                    RecoveryStack[i].CardsList[j].SuccessAnim(AnimID);
                }
                yield return new WaitForSeconds(.1f);
            }
            yield return new WaitForSeconds(2.5f);
        }
        else if (AnimID == 2)
        {
            for (int i = 3; i >= 0; i--)
            {
                for (int j = 12; j >= 0; j--)
                {
                    RecoveryStack[i].CardsList[j].SuccessAnim(AnimID);
                    yield return new WaitForSeconds(.05f);
                }
            }
            yield return new WaitForSeconds(1.5f);
        }
        yield return new WaitForSeconds(2f);
        Bo_SuccessAnim = false;
        SceneManager.instance.OpenScene(SceneManager.SceneName.Success);
    }

    //------------- Battle -------------
    public GameObject[] HideObj;
    public GameObject[] ShowObj;

    public GameObject BtnFinish;
    public GameObject ForbidenClick;
    public GameObject FinishTimeObj;
    public Transform[] MoveTran;
    public Text FinishTimeText;
    public static int FinishTime;

    public GameObject[] PropBtnNum;

    /// <summary>
    /// Switches the layout between normal play and a championship battle. A battle hides HideObj,
    /// shows ShowObj, refreshes the prop button and moves the five MoveTran rows to their battle Y
    /// positions.
    /// </summary>
    public void CheckUI()
    {
        BtnFinish.SetActive(false);
        for (int i = 0; i < HideObj.Length; i++)
        {
            HideObj[i].SetActive(!ChampionshipCtrl.Bo_Battle);
        }
        for (int i = 0; i < ShowObj.Length; i++)
        {
            // Turning each object off first means objects that stay active still pass through
            // OnDisable and OnEnable again.
            ShowObj[i].SetActive(false);
            ShowObj[i].SetActive(ChampionshipCtrl.Bo_Battle);
        }
        if (!ChampionshipCtrl.Bo_Battle)
        {
            MoveTran[0].SetLocalPositionY(337);
            MoveTran[1].SetLocalPositionY(-48.8f);
            MoveTran[2].SetLocalPositionY(-48.8f);
            MoveTran[3].SetLocalPositionY(-48.8f);
            MoveTran[4].SetLocalPositionY(-48.8f);
        }
        else
        {
            CheckPropBtn();
            MoveTran[0].SetLocalPositionY(150);
            MoveTran[1].SetLocalPositionY(-236);
            MoveTran[2].SetLocalPositionY(-236);
            MoveTran[3].SetLocalPositionY(-236);
            MoveTran[4].SetLocalPositionY(-236);
        }
    }
    public Transform TypeTip;
    public Transform FunctionBoard;
    public Transform RankBtn;

    private bool bo_showboard;
    /// <summary>
    /// Outside battles, setting it slides TypeTip, FunctionBoard and RankBtn in (true) or off
    /// screen (false) over 0.2 s. In a battle only the flag changes.
    /// </summary>
    public bool Bo_ShowBoard
    {
        get { return bo_showboard; }
        set
        {
            bo_showboard = value;
            if (!ChampionshipCtrl.Bo_Battle)
            {
                // Killing running tweens first lets a toggle during a slide reverse it, instead of
                // two tweens fighting over the position.
                TypeTip.DOKill();
                FunctionBoard.DOKill();

                RankBtn.DOKill();
                if (value == true)
                {
                    TypeTip.DOLocalMoveX(-266, 0.2f);
                    FunctionBoard.DOLocalMoveY(0, 0.2f);

                    RankBtn.DOLocalMoveX(288, 0.2f);
                }
                else
                {
                    TypeTip.DOLocalMoveX(-600, 0.2f).SetEase(Ease.Linear);
                    FunctionBoard.DOLocalMoveY(-200, 0.2f).SetEase(Ease.Linear);

                    RankBtn.DOLocalMoveX(600, 0.2f).SetEase(Ease.Linear);
                }
            }
        }
    }

    int CardsGroupID;
    /// <summary>
    /// Exactly one of the two buttons is shown: the first while props remain, the second once
    /// PropNum is zero or less.
    /// </summary>
    public void CheckPropBtn()
    {
        PropBtnNum[0].SetActive(false);
        PropBtnNum[1].SetActive(false);
        if (ChampionshipCtrl.PropNum > 0)
            PropBtnNum[0].SetActive(true);
        else
            PropBtnNum[1].SetActive(true);
    }

    /// <summary>
    /// Starts a 75-second countdown that first shows 01:15. ReadFinishTime runs once per second
    /// from 1 s on, so the battle ends on the 75th tick.
    /// </summary>
    public void StartReadFinishTime()
    {
        FinishTime = 75;
        FinishTimeText.text = (FinishTime / 60).ToString("00") + ":" + (FinishTime % 60).ToString("00");
        FinishTimeObj.SetActive(true);
        InvokeRepeating("ReadFinishTime", 1, 1);
    }

    public void FinishReadFinishTime()
    {
        CancelInvoke("ReadFinishTime");
        SceneManager.instance.CloseScene(SceneManager.SceneName.Shop);
        SceneManager.instance.CloseScene(SceneManager.SceneName.ChooseTip);
        SceneManager.instance.CloseScene(SceneManager.SceneName.FinishTip);
        SceneManager.instance.OpenScene(SceneManager.SceneName.BattleFinish);
    }

    void ReadFinishTime()
    {
        FinishTime--;
        FinishTimeText.text = (FinishTime / 60).ToString("00") + ":" + (FinishTime % 60).ToString("00");
        // Reaching exactly 0 ends the battle, and FinishReadFinishTime cancels the repeat so the
        // count goes no lower.
        if (FinishTime == 0)
        {
            FinishReadFinishTime();
        }
    }

    //------------------------------------

    //------------- 活局 --------------

    public static int EasyGroupID
    {
        // Index into DataManager.EasyCardsGroup, kept in PlayerPrefs.
        get { return PlayerPrefs.GetInt("EasyGroupID", 0); }
        set { PlayerPrefs.SetInt("EasyGroupID", value); }
    }

    /// <summary>
    /// Whether a deal uses an easy preset deck. This is never the case in Vegas mode or once
    /// EasyGroupID equals the last index of DataManager.EasyCardsGroup; otherwise the stored flag
    /// decides, and it starts true.
    /// </summary>
    public static bool Bo_EasyGroup
    {
        get
        {
            if (SetCtrl.VegasMode || EasyGroupID == DataManager.EasyCardsGroup.Length - 1)
                return false;
            else
                return bo_easygroup;
        }
        set { bo_easygroup = value; }
    }

    public static bool bo_easygroup = true;

    public static bool bo_Dealing = false;

    /// <summary>
    /// Random deal. With an easy preset available, it labels the game as type 0 and hands the
    /// preset string to IEReDeal, then stops here so the finishing steps do not run twice.
    /// </summary>
    IEnumerator IEDeal()
    {
        if (Bo_EasyGroup)
        {
            TypeInit(0);

            CardsDeck = DataManager.GetEasyCardsGroup();
            StartCoroutine(IEReDeal());
            yield break;
        }
        else
        {
            AudioManager.Play(1);

            TypeInit(0);

            bo_Dealing = true;
            // Emptied so the loops below can rebuild it card by card for later replay.
            CardsDeck = string.Empty;

            //生成28张牌
            int ID1 = -1;
            // ID1 walks the columns and ID2 marks the first column of the current row. Picks go to
            // columns 0-6, then 1-6, then 2-6 and so on, so column k receives k + 1 cards: 1 + 2 +
            // … + 7 = 28.
            int ID2 = 0;
            for (int i = 0; i < 28; i++)
            {
                if (++ID1 > 6)
                {
                    ++ID2;
                    ID1 = ID2;
                }
                Cards Card = InitialStack.GetRandomCard();
                Card.transform.SetSiblingIndex(51 - i);
                BaseStack[ID1].AddCards(Card);
                // Point 12 of suit 3 appends "Q3". Suits run 1 to 4, so each card takes exactly
                // two characters.
                CardsDeck += PointToStr(Card.Point) + (int)Card.Suit;
                yield return new WaitForSeconds(0.03f);
            }

            //生成24张牌
            for (int i = 0; i < 24; i++)
            {
                Cards Card = InitialStack.GetRandomCard();
                RefreshStack.AddCards(Card);
                CardsDeck += PointToStr(Card.Point) + (int)Card.Suit;
                // Yielding a plain value waits one frame, so the 24 stock cards arrive one per
                // frame rather than on the timed spacing above.
                yield return 1;
            }
        }
        // bo_start is raised only 0.2 s after DealFinish, so play and the clock begin after the
        // finish hook has run.
        yield return new WaitForSeconds(DealTime);
        DealFinish();
        yield return new WaitForSeconds(0.2f);
        bo_Dealing = false;
        bo_start = true;
    }

    /// <summary>
    /// Replays CardsDeck. The first 52 cards of InitialStack are relabelled in string order, then
    /// dealt in the same column pattern as IEDeal using GetFirstCard instead of random picks.
    /// InitialStack must already hold all 52 cards, as it does after Start or DealCards.
    /// </summary>
    IEnumerator IEReDeal()
    {
        AudioManager.Play(1);
        bo_Dealing = true;

        //字符串转52张牌
        for (int i = 0; i < 52; i++)
        {
            // Card i occupies characters 2i and 2i+1. For "T4", the second character gives suit 4
            // and the first gives point 10; digits 1-9 are parsed directly.
            string SingleDeck = CardsDeck.Substring(i * 2, 2);
            Cards.SuitType ST = (Cards.SuitType)int.Parse(SingleDeck.Remove(0, 1));
            int Point = 0;
            switch (SingleDeck.Remove(1))
            {
                case "T":
                    Point = 10;
                    break;
                case "J":
                    Point = 11;
                    break;
                case "Q":
                    Point = 12;
                    break;
                case "K":
                    Point = 13;
                    break;
                default:
                    Point = int.Parse(SingleDeck.Remove(1));
                    break;
            }
            InitialStack.CardsList[i].Set(ST, Point);
        }

        //生成28张牌
        int ID1 = -1;
        int ID2 = 0;
        for (int i = 0; i < 28; i++)
        {
            if (++ID1 > 6)
            {
                ++ID2;
                ID1 = ID2;
            }
            Cards Card = InitialStack.GetFirstCard();
            Card.transform.SetSiblingIndex(51 - i);
            BaseStack[ID1].AddCards(Card);
            yield return new WaitForSeconds(0.03f);
        }

        //生成24张牌
        for (int i = 0; i < 24; i++)
        {
            Cards Card = InitialStack.GetFirstCard();
            RefreshStack.AddCards(Card);
            yield return 1;
        }

        yield return new WaitForSeconds(DealTime);
        DealFinish();
        yield return new WaitForSeconds(0.2f);
        bo_Dealing = false;
        bo_start = true;

    }

    /// <summary>
    /// An _id of -1 means an ordinary preset game; any other value is a daily challenge deck index.
    /// Only an ordinary draw-one game may take the easy preset; other games always load from
    /// DataManager.
    /// </summary>
    IEnumerator IEDealLive(int _id = -1)
    {
        if (_id == -1 && Bo_EasyGroup && Draw == 1)
        {
            TypeInit(1);

            CardsDeck = DataManager.GetEasyCardsGroup();
            StartCoroutine(IEReDeal());
            yield break;
        }
        else
        {
            AudioManager.Play(1);
            bo_Dealing = true;

            //读取牌局
            if (_id == -1)
            {
                TypeInit(1);

                // Integer Random.Range excludes the maximum, so the index is 400 to 2999.
                // CardsGroupID keeps it for IEPassAnim.
                CardsGroupID = UnityEngine.Random.Range(400, 3000);
            }
            else
            {
                TypeInit(2);
                CardsGroupID = _id;
            }


            // Draw 1 reads the one-card table and any other value the three-card table; IEPassAnim
            // makes the same choice for the solution.
            if (Draw == 1)
            {
                CardsDeck = DataManager.CardsGroup1Array[CardsGroupID].deck;
            }
            else
            {
                CardsDeck = DataManager.CardsGroup3Array[CardsGroupID].deck;
            }

            //字符串转52张牌
            for (int i = 0; i < 52; i++)
            {
                string SingleDeck = CardsDeck.Substring(i * 2, 2);
                Cards.SuitType ST = (Cards.SuitType)int.Parse(SingleDeck.Remove(0, 1));
                int Point = 0;
                switch (SingleDeck.Remove(1))
                {
                    case "T":
                        Point = 10;
                        break;
                    case "J":
                        Point = 11;
                        break;
                    case "Q":
                        Point = 12;
                        break;
                    case "K":
                        Point = 13;
                        break;
                    default:
                        Point = int.Parse(SingleDeck.Remove(1));
                        break;
                }
                InitialStack.CardsList[i].Set(ST, Point);
            }

            //生成28张牌
            int ID1 = -1;
            int ID2 = 0;
            for (int i = 0; i < 28; i++)
            {
                if (++ID1 > 6)
                {
                    ++ID2;
                    ID1 = ID2;
                }
                Cards Card = InitialStack.GetFirstCard();
                Card.transform.SetSiblingIndex(51 - i);
                BaseStack[ID1].AddCards(Card);
                yield return new WaitForSeconds(0.03f);
            }

            //生成24张牌
            for (int i = 0; i < 24; i++)
            {
                Cards Card = InitialStack.GetFirstCard();
                RefreshStack.AddCards(Card);
                yield return 1;
            }

            yield return new WaitForSeconds(DealTime);
            DealFinish();
            yield return new WaitForSeconds(0.2f);
            bo_Dealing = false;
            bo_start = true;
        }
    }

    /// <summary>
    /// Plays the stored solution for CardsGroupID after a 4 s pause, one move every 0.8 s. Each
    /// move is three characters, so a 30-character solution gives 10 moves, and any leftover
    /// characters are dropped.
    /// </summary>
    IEnumerator IEPassAnim()
    {
        string str;
        if (Draw == 1)
            str = DataManager.CardsGroup1Array[CardsGroupID].solution;
        else
            str = DataManager.CardsGroup3Array[CardsGroupID].solution;

        yield return new WaitForSeconds(4);
        int n = str.Length / 3;
        for (int i = 0; i < n; i++)
        {
            string s = str.Substring(i * 3, 3);
            MoveCard(s);
            yield return new WaitForSeconds(0.8f);
        }
    }

    /// <summary>
    /// Decodes one solution move: source stack code, destination stack code (see GetStack), and a
    /// count written 1-9 and then A-F for 10-15. For example, "062" calls MoveStackTo(BaseStack[6])
    /// on the card second from the top of BaseStack[0].
    /// </summary>
    void MoveCard(string str)
    {
        Stack st1 = GetStack(str.Substring(0, 1));
        Stack st2 = GetStack(str.Substring(1, 1));
        int cardnum = 0;
        switch (str.Substring(2, 1))
        {
            case "1":
                cardnum = 1;
                break;
            case "2":
                cardnum = 2;
                break;
            case "3":
                cardnum = 3;
                break;
            case "4":
                cardnum = 4;
                break;
            case "5":
                cardnum = 5;
                break;
            case "6":
                cardnum = 6;
                break;
            case "7":
                cardnum = 7;
                break;
            case "8":
                cardnum = 8;
                break;
            case "9":
                cardnum = 9;
                break;
            case "A":
                cardnum = 10;
                break;
            case "B":
                cardnum = 11;
                break;
            case "C":
                cardnum = 12;
                break;
            case "D":
                cardnum = 13;
                break;
            case "E":
                cardnum = 14;
                break;
            case "F":
                cardnum = 15;
                break;
        }

        // A move whose destination is the stock recycles it; the source and count go unused.
        if (st2 == RefreshStack)
        {
            RefreshStack.RecoveryCards();
        }
        else if (str.StartsWith("BC") && cardnum > 1)
        {
            // A multi-card stock-to-waste move is done one top card at a time, cardnum times.
            for (int i = 0; i < cardnum; i++)
            {
                st1.CardsList[st1.CardsList.Count - 1].MoveStackTo(st2);
            }
        }
        else
        {
            st1.CardsList[st1.CardsList.Count - cardnum].MoveStackTo(st2);
        }
    }

    /// <summary>
    /// Undoes one HandleList entry and removes it from the list.
    /// </summary>
    void CancelMove(string str)
    {
        if (str.Length == 1)//翻牌撤回
        {
            // The entry before a flip is undone as well, so a flip is never taken back on its own.
            GetStack(str).CloseLastCard();
            HandleList.RemoveAt(HandleList.Count - 1);
            CancelMove(HandleList[HandleList.Count - 1]);
        }
        else if (str == "BC")
        {
            Step--;
            // Step drops here to balance the increment CancelHandle makes first, so undoing "BC"
            // leaves the step count unchanged.
            RefreshStack2.CancelRecoveryCards();
            HandleList.RemoveAt(HandleList.Count - 1);
        }
        else
        {
            Stack st1 = GetStack(str.Substring(0, 1));
            Stack st2 = GetStack(str.Substring(1, 1));
            // Unlike MoveCard, the count here is decimal and may have several digits. "0312" moves
            // the card 12th from the top of BaseStack[0] to BaseStack[3].
            int cardnum = int.Parse(str.Substring(2));
            Cards c = st1.CardsList[st1.CardsList.Count - cardnum];
            c.MoveStackTo(st2);
            c.MoveCount--;
            HandleList.RemoveAt(HandleList.Count - 1);
        }
    }

    /// <summary>
    /// Inverse of the rank decoding in IEReDeal; any point of 13 or more becomes "K".
    /// </summary>
    string PointToStr(int point)
    {
        if (point < 10)
            return point.ToString();
        else if (point == 10)
            return "T";
        else if (point == 11)
            return "J";
        else if (point == 12)
            return "Q";
        else return "K";
    }

    /// <summary>
    /// Maps one-character codes: 0-6 are the base stacks, 7-9 and A are the four RecoveryStacks, B
    /// is RefreshStack and C is RefreshStack2.
    /// </summary>
    Stack GetStack(string str)
    {
        switch (str)
        {
            case "7":
            case "8":
            case "9":
                return RecoveryStack[int.Parse(str) - 7];
            case "A":
                return RecoveryStack[3];
            case "B":
                return RefreshStack;
            case "C":
                return RefreshStack2;
            default:
                return BaseStack[int.Parse(str)];
        }
    }

    /// <summary>
    /// Picks the drop target for a released card: the nearest stack within 2.2 world units. Base
    /// stacks are measured to their last card position and RecoveryStacks to their own position.
    /// RefreshStack2 counts only when the card came from it. The strict comparison keeps the
    /// earlier stack on ties, and with nothing in range the card returns to LastStack.
    /// </summary>
    public Stack FindClosetStack(Cards _card)
    {
        Stack temp = null;
        // Starts above the 2.2 range, so any stack in range replaces it.
        float Distance = 100;
        for (int i = 0; i < 7; i++)
        {
            float d = (_card.transform.position - BaseStack[i].GetLastCardPos()).magnitude;
            if (d < 2.2f)
            {
                if (d < Distance)
                {
                    Distance = d;
                    temp = BaseStack[i];
                }
            }
        }
        for (int i = 0; i < 4; i++)
        {
            float d = (_card.transform.position - RecoveryStack[i].transform.position).magnitude;
            if (d < 2.2f)
            {
                if (d < Distance)
                {
                    Distance = d;
                    temp = RecoveryStack[i];
                }
            }
        }

        if (_card.LastStack.Type == Stack.StackType.Refresh2)
        {
            float d = (_card.transform.position - RefreshStack2.transform.position).magnitude;
            if (d < 2.2f)
            {
                if (d < Distance)
                {
                    Distance = d;
                    temp = RefreshStack2;
                }
            }
        }

        if (temp != null)
            return temp;
        else
            return _card.LastStack;
    }

    /// <summary>
    /// Resets per-game state before a deal. Start calls it with every card in InitialStack, and
    /// DealCards calls it before collecting the cards.
    /// </summary>
    void GameInit()
    {
        // Cleared first so the VegasScore assignment below does not add to the running total
        // again.
        bo_start = false;
        Bo_ShowBoard = true;

        Btn_RecoveryCards.SetActive(false);

        FinishTimeObj.SetActive(false);

        HandleList.Clear();

        //变数初始化
        Step = 0;
        // Vegas starts each game 52 down. With the cumulative option the saved total drops by 52
        // directly, and the game's own value starts at -52.
        if (SetCtrl.VegasMode == true)
        {
            if (SetCtrl.VegasTotal == true)
                VegasTotalScore -= 52;
            VegasScore = -52;
        }
        else
            Score = 0;
        GameTime = 0;

        RefreshCardsCount = 0;

        StatisticsCtrl.ReFresh(false, 0, 0, 0);

        // Daily challenge 2 disables hints (Tip returns at once), so the hint button is dimmed.
        if (DailyChallengeCtrl.Bo_Daily && DailyChallengeCtrl.ChallengeID == 2)
            TipBtnCG.alpha = 0.5f;
        else
            TipBtnCG.alpha = 1;

        CheckTip();
    }

    public GameObject RedTip;

    public void CheckTip()
    {
        System.DateTime t = System.DateTime.Now;
        // The reminder shows while today's medals are under 3 or any championship challenge is off
        // cooldown.
        if (PlayerPrefs.GetInt(DailyChallengeCtrl.MedalKey(t.Year, t.Month, t.Day), 0) < 3 || ChampionshipCtrl.Challenge1CD == 0 || ChampionshipCtrl.Challenge2CD == 0 || ChampionshipCtrl.Challenge3CD == 0 || ChampionshipCtrl.Challenge4CD == 0)
            RedTip.SetActive(true);
        else
            RedTip.SetActive(false);
    }

    /// <summary>
    /// Vegas games always count as type 0 and deal randomly; otherwise the value saved by TypeInit
    /// is used.
    /// </summary>
    public static int GameTypeID
    {
        get
        {
            if (SetCtrl.VegasMode)
                return 0;
            else
                return PlayerPrefs.GetInt("GameTypeID", 0);
        }
        set { PlayerPrefs.SetInt("GameTypeID", value); }
    }

    public Text TypeText;
    public Transform TypeTran;
    public Text DateText;
    public CanvasGroup DailyTipCG;
    public CanvasGroup TipBtnCG;
    public Image TypeImg;
    public Sprite[] TypeSp;

    /// <summary>
    /// Static hooks raised after each deal and at the start of each reset or undo. Both must be
    /// assigned before a deal or undo runs.
    /// </summary>
    public static System.Action DealFinish;
    public static System.Action CheckMove;

    /// <summary>
    /// Labels the game type (0 random, 1 preset, 2 daily challenge) and plays its badge animation.
    /// id also indexes TypeSp, so it must be 0 to 2. In Vegas mode the label is fixed and
    /// GameTypeID is left alone; in battles nothing happens.
    /// </summary>
    void TypeInit(int id)
    {
        if (ChampionshipCtrl.Bo_Battle)
            return;

        if (SetCtrl.VegasMode)
            TypeText.text = "维加斯计分";
        else
        {
            switch (id)
            {
                case 0:
                    TypeText.text = "随机模式";
                    GameTypeID = 0;
                    break;
                case 1:
                    TypeText.text = "活局牌局";
                    GameTypeID = 1;
                    break;
                case 2:
                    TypeText.text = "每日挑战";
                    DateText.text = string.Format("{0}-{1}-{2}", DailyChallengeCtrl.ChallengeYear, DailyChallengeCtrl.ChallengeMonth, DailyChallengeCtrl.ChallengeDay);
                    DailyTipCG.DOFade(1, 1).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutSine);
                    break;
            }
        }
        TypeText.GetComponent<LanguageCtrl>().ReCheck();
        TypeTran.DOKill();
        // The badge restarts at X -450 and slides to -318 over 1 s. A white copy of the icon then
        // grows to 1.5× while fading over 0.5 s, and is destroyed when the fade ends.
        TypeTran.SetLocalPositionX(-450);
        TypeImg.sprite = TypeSp[id];
        TypeImg.SetNativeSize();
        Image InsTypeImg = Instantiate(TypeImg, TypeImg.transform.position, Quaternion.identity);
        InsTypeImg.color = Color.white;
        InsTypeImg.transform.SetParent(TypeImg.transform);
        InsTypeImg.transform.localScale = Vector3.one;
        TypeTran.DOLocalMoveX(-318, 1).OnComplete(() =>
        {
            InsTypeImg.transform.DOScale(Vector3.one * 1.5f, 0.5f);
            InsTypeImg.DOFade(0, 0.5f).OnComplete(() =>
            {
                Destroy(InsTypeImg.gameObject);
            });
        });

    }

    /// <summary>
    /// mode 0 is a random deal, mode 1 a preset or challenge deck given by id, and mode 2 a replay
    /// of CardsDeck. Modes 0 and 1 set Bo_Daily from whether an id was given; a replay keeps the
    /// current flag, so a replayed challenge stays one.
    /// </summary>
    public void DealCards(int mode = 0, int id = -1)
    {
        if (mode != 2)
        {
            if (id == -1)
                DailyChallengeCtrl.Bo_Daily = false;
            else
                DailyChallengeCtrl.Bo_Daily = true;
        }

        // GameInit clears bo_start, and bo_Dealing then blocks the buttons while every card is
        // walked back to InitialStack, top card first.
        GameInit();
        bo_Dealing = true;

        CheckMove();

        for (int i = 0; i < 7; i++)
        {
            while (BaseStack[i].CardsList.Count > 0)
                BaseStack[i].CardsList[BaseStack[i].CardsList.Count - 1].MoveStackTo(InitialStack);
        }
        for (int i = 0; i < 4; i++)
        {
            while (RecoveryStack[i].CardsList.Count > 0)
                RecoveryStack[i].CardsList[RecoveryStack[i].CardsList.Count - 1].MoveStackTo(InitialStack);
        }

        if (RefreshStack.CardsList.Count > 0)
            while (RefreshStack.CardsList.Count > 0)
                RefreshStack.CardsList[RefreshStack.CardsList.Count - 1].MoveStackTo(InitialStack);

        if (RefreshStack2.CardsList.Count > 0)
            while (RefreshStack2.CardsList.Count > 0)
                RefreshStack2.CardsList[RefreshStack2.CardsList.Count - 1].MoveStackTo(InitialStack);


        // The chosen deal coroutine starts through DelayDo with 0.1 s, once the cards have been
        // sent back.
        StartCoroutine(MyFunction.DelayDo(() =>
        {
            if (mode == 1)
                StartCoroutine(IEDealLive(id));
            else if (mode == 2)
                StartCoroutine(IEReDeal());
            else
                StartCoroutine(IEDeal());
        }, 0.1f));
    }

    /// <summary>
    /// Searches the base stacks, then RefreshStack2, then RefreshStack, skipping the
    /// RecoveryStacks. A _suit of 0 matches any suit. Returns the first match in that order, or
    /// null.
    /// </summary>
    public Cards FindCard(int _point, int _suit)
    {
        for (int i = 0; i < 7; i++)
        {
            if (BaseStack[i].CardsList.Count > 0)
                foreach (Cards t in BaseStack[i].CardsList)
                {
                    if (t.Point == _point)
                        if (_suit == 0 || (int)t.Suit == _suit)
                            return t;
                }
        }

        if (RefreshStack2.CardsList.Count > 0)
            foreach (Cards t in RefreshStack2.CardsList)
            {
                if (t.Point == _point)
                    if (_suit == 0 || (int)t.Suit == _suit)
                        return t;
            }

        if (RefreshStack.CardsList.Count > 0)
            foreach (Cards t in RefreshStack.CardsList)
            {
                if (t.Point == _point)
                    if (_suit == 0 || (int)t.Suit == _suit)
                        return t;
            }

        return null;
    }

    /// <summary>
    /// This and the other board buttons do nothing while dealing or while CacheStack holds cards.
    /// </summary>
    public void OpenSet()
    {
        if (bo_Dealing || CacheStack.CardsList.Count > 0)
            return;
        TJGA.Event("home_set");
        SceneManager.instance.OpenScene(SceneManager.SceneName.Set);
    }

    public void OpenTheme()
    {
        if (bo_Dealing || CacheStack.CardsList.Count > 0)
            return;
        TJGA.Event("home_theme");
        SceneManager.instance.OpenScene(SceneManager.SceneName.Theme);
    }

    public void OpenMenu()
    {
        if (bo_Dealing || CacheStack.CardsList.Count > 0)
            return;
        TJGA.Event("home_game");
        SceneManager.instance.OpenScene(SceneManager.SceneName.Menu);
    }

    /// <summary>
    /// Undo counts as a step: Step rises by one before the last entry is reversed.
    /// </summary>
    public void CancelHandle()
    {
        if (bo_Dealing || CacheStack.CardsList.Count > 0)
            return;

        if (HandleList.Count > 0)
        {
            if (!ChampionshipCtrl.Bo_Battle)
                TJGA.Event("home_Revoke");
            else
                TJGA.Event("revoke");
            string str = HandleList[HandleList.Count - 1];
            Step++;
            CheckMove();
            AudioManager.Play(3);
            // "CB3" is undone as three "CB1" undos, each moving one card from RefreshStack2 to
            // RefreshStack and removing one HandleList entry.
            if (str.StartsWith("CB"))
            {
                for (int i = 0; i < int.Parse(str.Substring(2)); i++)
                    CancelMove("CB1");
            }
            else
                CancelMove(str);
        }
    }

    /// <summary>
    /// Opens the Tip scene with a fixed message instead of a ranking board.
    /// </summary>
    public void OpenRankBoard()
    {
        if (bo_Dealing || CacheStack.CardsList.Count > 0)
            return;

        TJGA.Event("home_rank");

        SceneManager.instance.OpenScene(SceneManager.SceneName.Tip);
        TipCtrl.instance.Set("该功能暂未开放", 0);
    }

    //----------------- Tip ---------------

    List<TipContent> TipList1 = new List<TipContent>();
    List<TipContent> TipList2 = new List<TipContent>();

    /// <summary>
    /// True only when both lists are non-empty, equal in length, and pair up the same card and
    /// stack objects in the same order. An empty list never matches, which forces a fresh hint
    /// list.
    /// </summary>
    bool TipListEqual(List<TipContent> a, List<TipContent> a2)
    {
        if (a.Count == 0 || a2.Count == 0)
            return false;
        int i = a.Count;
        if (a2.Count == i)
            for (int j = 0; j < i; j++)
            {
                if (a[j].TipCard != a2[j].TipCard || a[j].TipStack != a2[j].TipStack)
                    return false;
            }
        else
            return false;
        return true;
    }

    /// <summary>
    /// Used so that a king or ace accepted by several destinations yields only one hint.
    /// </summary>
    bool TipList2Contain(Cards c)
    {
        if (TipList2.Count == 0)
            return false;
        else
            foreach (TipContent t in TipList2)
            {
                if (t.TipCard == c)
                    return true;
            }
        return false;
    }

    public void ShowTip()
    {
        Tip();
    }

    /// <summary>
    /// Builds TipList2 from the moves available now, in three passes. First, the first open card of
    /// each base stack onto base stacks. Second, each base stack's last card onto RecoveryStacks.
    /// Third, the top of RefreshStack2 onto RecoveryStacks and then base stacks. If the list
    /// matches the previous one, repeated calls cycle through it; a changed board restarts at its
    /// first hint.
    /// </summary>
    public void Tip(bool _sound = true)
    {
        if (DailyChallengeCtrl.Bo_Daily && DailyChallengeCtrl.ChallengeID == 2)
            return;
        TipCD = 0;

        // No hints while dealing or while InitialStack still holds undealt cards.
        if (bo_Dealing || InitialStack.CardsList.Count > 0)
            return;

        TJGA.Event("home_prompt");


        TipList2.Clear();
        for (int i = 0; i < 7; i++)
        {
            if (BaseStack[i].CardsList.Count > 0)
            {
                Cards c = BaseStack[i].GetLastCard();
                //如果不是就王补不掉
                if (BaseStack[i].IfClear() == false || BaseStack[i].CardsList[0].Point != 13)
                {
                    // A stack whose IfClear() is true and whose bottom card is a king is skipped;
                    // otherwise its first open card is tested against every base stack.
                    c = BaseStack[i].GetFirstOpenCard();
                    for (int j = 0; j < 7; j++)
                    {
                        // Kings are added once, however many base stacks accept them.
                        if (c.CheckFit(BaseStack[j]))
                            if (c.Point < 13 || !TipList2Contain(c))
                            {
                                TipContent t = new TipContent();
                                t.Set(c, BaseStack[j]);
                                TipList2.Add(t);
                            }
                    }
                }
            }
        }

        for (int i = 0; i < 7; i++)
        {
            if (BaseStack[i].CardsList.Count > 0)
            {
                Cards c = BaseStack[i].GetLastCard();
                for (int j = 0; j < 4; j++)
                {
                    // Aces are likewise added once, however many RecoveryStacks accept them.
                    if (c.CheckFit(RecoveryStack[j]))
                        if (c.Point > 1 || !TipList2Contain(c))
                        {
                            TipContent t = new TipContent();
                            t.Set(c, RecoveryStack[j]);
                            TipList2.Add(t);
                        }
                }
            }
        }
        if (RefreshStack2.CardsList.Count > 0)
        {
            Cards c = RefreshStack2.GetLastCard();
            for (int j = 0; j < 4; j++)
            {
                if (c.CheckFit(RecoveryStack[j]))
                    if (c.Point > 1 || !TipList2Contain(c))
                    {
                        TipContent t = new TipContent();
                        t.Set(c, RecoveryStack[j]);
                        TipList2.Add(t);
                    }
            }
            for (int j = 0; j < 7; j++)
            {
                if (c.CheckFit(BaseStack[j]))
                    if (c.Point < 13 || !TipList2Contain(c))
                    {
                        TipContent t = new TipContent();
                        t.Set(c, BaseStack[j]);
                        TipList2.Add(t);
                    }
            }
        }

        // Nothing can move, so the cycle resets and the stock and RecoveryStacks are considered.
        if (TipList2.Count == 0)
        {
            TipCount = 0;
            TipList1.Clear();
            if (SetCtrl.VegasMode)
            {
                // && binds tighter than ||. A Vegas game counts as possibly stuck when drawing one
                // with an empty stock, or after two or more recycles at any draw count.
                if (Draw == 1 && instance.RefreshStack.CardsList.Count == 0 || RefreshCardsCount >= 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        // Last resort: a RecoveryStack holding more than 2 but fewer than 13 cards
                        // may give its top card back to a base stack. This is hinted only when
                        // some base stack's first open card is NextTo that card.
                        if (RecoveryStack[i].CardsList.Count > 2 && RecoveryStack[i].CardsList.Count != 13)
                        {
                            Cards c = RecoveryStack[i].GetLastCard();
                            for (int j = 0; j < 7; j++)
                            {
                                if (c.CheckFit(BaseStack[j]))
                                {
                                    for (int k = 0; k < 7; k++)
                                    {
                                        if (BaseStack[k].CardsList.Count > 0 && BaseStack[k].GetFirstOpenCard().NextTo(c))
                                        {
                                            ShowTip(c, BaseStack[j], _sound);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    SceneManager.instance.OpenScene(SceneManager.SceneName.GameOverTip);
                    return;
                }
            }
            // Outside that Vegas case, RefreshStack2.TipSign() runs first. Stack.Bo_AllTip, read
            // right after it, then decides between the same last-resort search and a stock hint.
            RefreshStack2.TipSign();
            if (Stack.Bo_AllTip)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (RecoveryStack[i].CardsList.Count > 2 && RecoveryStack[i].CardsList.Count != 13)
                    {
                        Cards c = RecoveryStack[i].GetLastCard();
                        for (int j = 0; j < 7; j++)
                        {
                            if (c.CheckFit(BaseStack[j]))
                            {
                                for (int k = 0; k < 7; k++)
                                {
                                    if (BaseStack[k].CardsList.Count > 0 && BaseStack[k].GetFirstOpenCard().NextTo(c))
                                    {
                                        ShowTip(c, BaseStack[j], _sound);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                SceneManager.instance.OpenScene(SceneManager.SceneName.GameOverTip);
            }
            else
                ShowTip(null, null, _sound);
        }
        else if (TipList1.Count == 0 || TipListEqual(TipList1, TipList2) == false)
        {
            // A new candidate list replaces the old one, and the hint index starts at 0.
            TipCount = 0;
            TipList1.Clear();
            for (int i = 0; i < TipList2.Count; i++)
            {
                TipList1.Add(TipList2[i]);
            }
            ShowTip(TipList1[TipCount].TipCard, TipList1[TipCount].TipStack, _sound);
        }
        else
        {
            // The previous ShowTip already advanced TipCount, so it wraps once it equals the list
            // length. With 3 hints, successive calls show 1/3, 2/3, 3/3 and then 1/3 again.
            if (TipCount + 1 > TipList1.Count)
                TipCount = 0;

            ShowTip(TipList1[TipCount].TipCard, TipList1[TipCount].TipStack, _sound);
        }
    }

    public Text ShowTipNum;
    CanvasGroup ShowTipCG;
    int TipCount;

    /// <summary>
    /// Shows a hint as ghost copies of the card and every card above it, moving toward the
    /// destination; with no card it points at the stock. The n/m counter appears only when TipList1
    /// has entries, and it fades over 1.5 s.
    /// </summary>
    void ShowTip(Cards _card, Stack _stack, bool _sound = true)
    {
        if (_sound)
            AudioManager.Play(2);

        if (TipList1.Count > 0)
        {
            if (ShowTipCG == null)
                ShowTipCG = ShowTipNum.GetComponent<CanvasGroup>();

            ShowTipCG.DOKill();
            ShowTipNum.text = string.Format("{0}/{1}", TipCount + 1, TipList1.Count);

            ShowTipCG.alpha = 1;
            ShowTipCG.DOFade(0, 1.5f).SetEase(Ease.OutQuint);
        }
        // Advanced even for stock hints, for which Tip has just reset it to 0.
        TipCount++;

        //当没有TIP出现时
        if (_card == null)
        {
            // With both stock and waste empty there is nothing to point at, so no ghost is
            // created.
            if (RefreshStack.CardsList.Count == 0 && RefreshStack2.CardsList.Count == 0)
                return;

            CardsTip Tip = Instantiate(CardTipPref, RefreshStack.transform.position, Quaternion.identity);
            // An empty stock makes the ghost shine in place; otherwise it travels to where
            // RefreshStack2 would add its next card.
            if (RefreshStack.CardsList.Count == 0)
            {
                Tip.Shine();
            }
            else
            {
                Tip.MoveRefresh2(RefreshStack2.Refresh2AddPos());
            }
        }
        else
        {
            if (_card.TargetPos != Vector3.zero)
                _card.CheckMove();

            CardsTip Tip1 = Instantiate(CardTipPref, _card.transform.position, Quaternion.identity);
            Stack st = _card.CurrentStack;
            Tip1.Set(_card.CardImg.sprite, CacheStack.transform, false);
            // Each card above the hinted one gets its own ghost, which is handed Tip1's transform,
            // so the run is shown moving together.
            if (st.CardsList.IndexOf(_card) < st.CardsList.Count - 1)
                for (int j = st.CardsList.IndexOf(_card) + 1; j < st.CardsList.Count; j++)
                {
                    CardsTip Tip2 = Instantiate(CardTipPref, st.CardsList[j].transform.position, Quaternion.identity);
                    Tip2.Set(st.CardsList[j].CardImg.sprite, Tip1.transform, true);
                }

            Tip1.Move(_stack.AddCardPos);
        }
    }

    public void Home()
    {
        if (bo_Dealing || CacheStack.CardsList.Count > 0)
            return;

        SceneManager.instance.OpenScene(SceneManager.SceneName.ChooseTip);
    }

    /// <summary>
    /// Leaving a battle starts a 1800 cooldown through SetCD, resets WinCount and stops the
    /// countdown before returning to the championship scene.
    /// </summary>
    public void QuitBattle()
    {
        TJGA.Event("Quit_the_game");
        bo_start = false;
        ChampionshipCtrl.SetCD(1800);
        ChampionshipCtrl.WinCount = 0;
        ForbidenClick.SetActive(false);
        CancelInvoke("ReadFinishTime");
        SceneManager.instance.CloseScene(SceneManager.SceneName.ChooseTip);
        SceneManager.instance.OpenScene(SceneManager.SceneName.Championship);
    }

    public void Finish()
    {
        if (bo_Dealing)
            return;
        // While BattleData.FinishCount is positive, the battle finishes directly; otherwise the
        // FinishTip scene opens.
        if (BattleData.FinishCount > 0)
        {
            BattleData.Finish(0);
        }
        else
        {
            SceneManager.instance.OpenScene(SceneManager.SceneName.FinishTip);
        }
    }

    public void BGClick()
    {
        if (bo_Dealing)
            return;
        Bo_ShowBoard = !Bo_ShowBoard;
    }

    /// <summary>
    /// Puts the next needed card on a RecoveryStack. An empty RecoveryStack takes the first ace
    /// FindCard finds. Otherwise the stack with the lowest top point is chosen (the first one on
    /// ties), and the card one higher of the same suit is fetched: tops 5, 3, 7, 3 pick the second
    /// stack and need a 4 of its suit.
    /// </summary>
    void RecoveryCard(bool Magic = false)
    {
        Step++;
        // 20 is above any point, so the first top card always replaces it.
        MinPoint = 20;
        for (int i = 0; i < 4; i++)
        {
            if (RecoveryStack[i].CardsList.Count == 0)
            {
                PropNeedCard = FindCard(1, 0);
                TargetStack = RecoveryStack[i];
                StartCoroutine(IEPropAnim(Magic));
                return;
            }
            else
            {
                if (RecoveryStack[i].GetLastCard().Point < MinPoint)
                {
                    PropTargetCard = RecoveryStack[i].GetLastCard();
                    MinPoint = PropTargetCard.Point;
                    TargetStack = RecoveryStack[i];
                }
            }
        }
        // A lowest top of 13 means all four stacks are complete, so nothing moves, though Step was
        // already raised.
        if (MinPoint >= 13)
            return;
        PropNeedCard = FindCard(MinPoint + 1, (int)PropTargetCard.Suit);
        StartCoroutine(IEPropAnim(Magic));
    }

    Cards PropTargetCard;
    Cards PropNeedCard;
    int MinPoint;
    Stack TargetStack;
    public Transform MagicTran;

    /// <summary>
    /// Scores the card, detaches it from its stack and moves it to TargetStack. Clearing HandleList
    /// afterwards means undo cannot reach moves made before the prop.
    /// </summary>
    IEnumerator IEPropAnim(bool magic)
    {
        Score += PropNeedCard.Score;

        if (magic)
        {
            SceneManager.instance.ForbidClick(true);
            // Turning the effect off before placing it and back on again makes it pass through
            // OnDisable and OnEnable on every use.
            MagicTran.gameObject.SetActive(false);
            MagicTran.position = PropNeedCard.transform.position + new Vector3(-0.88f, -0.51f, 0);
            MagicTran.gameObject.SetActive(true);
            yield return new WaitForSeconds(.5f);
            PropNeedCard.CurrentStack.GetCard(PropNeedCard);
            PropNeedCard.MoveStackTo(TargetStack);
            HandleList.Clear();
            yield return new WaitForSeconds(0.2f);
            SceneManager.instance.ForbidClick(false);
            MagicTran.gameObject.SetActive(false);
        }
        else
        {
            PropNeedCard.CurrentStack.GetCard(PropNeedCard);
            PropNeedCard.MoveStackTo(TargetStack);
            HandleList.Clear();
        }
    }

    /// <summary>
    /// Sends one card every 0.12 s until bo_start drops or the success animation starts. bo_Dealing
    /// stays true, so the buttons remain blocked meanwhile.
    /// </summary>
    IEnumerator IERecoveryAllCards()
    {
        bo_Dealing = true;
        while (bo_start && !Bo_SuccessAnim)
        {
            RecoveryCard();
            yield return new WaitForSeconds(.12f);
        }
    }

    /// <summary>
    /// With no props left, the shop opens instead. Otherwise the count drops before the move, and
    /// the button is swapped when it reaches zero.
    /// </summary>
    public void UseProp()
    {
        if (bo_Dealing || CacheStack.CardsList.Count > 0)
            return;

        if (ChampionshipCtrl.PropNum <= 0)
        {
            SceneManager.instance.OpenScene(SceneManager.SceneName.Shop);
            return;
        }
        if(ChampionshipCtrl.Bo_Battle)
            TJGA.Event("use_magic");
        ChampionshipCtrl.PropNum--;
        RecoveryCard(true);
        if (ChampionshipCtrl.PropNum == 0)
        {
            CheckPropBtn();
        }
    }

    public void RecoveryAllCards()
    {
        if (bo_Dealing || CacheStack.CardsList.Count > 0)
            return;

        Btn_RecoveryCards.SetActive(false);
        StartCoroutine(IERecoveryAllCards());
    }

    /// <summary>
    /// The auto-collect button shows only when every base stack passes IfClear(). In Vegas or
    /// draw-three games, stock and waste together must also hold at most 1 card. It is always
    /// hidden in battles and while dealing, while a draw-one game with cards left in the stock can
    /// still show it.
    /// </summary>
    public void CheckRecoveryBtn()
    {
        // && binds tighter than ||, so the card count matters only in Vegas or draw-three games.
        if (ChampionshipCtrl.Bo_Battle || bo_Dealing || (SetCtrl.VegasMode || Draw == 3) && RefreshStack.CardsList.Count + RefreshStack2.CardsList.Count > 1)
        {
            Btn_RecoveryCards.SetActive(false);
            return;
        }

        for (int i = 0; i < 7; i++)
        {
            if (!BaseStack[i].IfClear())
            {
                Btn_RecoveryCards.SetActive(false);
                return;
            }
        }

        Btn_RecoveryCards.SetActive(true);
    }
}
