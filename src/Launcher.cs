/*
 * Builds the whole game world in code and then drives it from standard input. Build puts the
 * game's statics back, creates the managers, the table and its piles and one panel per SceneName,
 * then fills every empty public field of the game's components with a child named after the field.
 * Main reads one command a line and hands it to Run, which dispatches to Show, Press or Drag and
 * lets game time pass through World. Press and Drag find their targets by object name and pile id,
 * so the names given in Build are the ones commands must use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene from the game's classes (no scene file exists), sets it going and
/// plays it from a console, one command a line.
/// </summary>
public static class Launcher
{
    static void Main()
    {
        // Lets non-ASCII text, such as the panels' Chinese strings, reach the console intact.
        Console.OutputEncoding = Encoding.UTF8;
        Build();
        string line;
        // The loop stops when the world asks to quit, at the end of input, or on a line that is
        // just quit. Blank lines run nothing and let no time pass.
        while (!World.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
                break;
            if (line.Trim().Length == 0)
                continue;
            // The echo comes before the result, so each block of output starts with the command
            // that produced it.
            Console.WriteLine("> " + line.Trim());
            Console.Write(Run(line));
        }
        World.Reset();   // the engine destroys every object when the application quits
    }

    //---------------- The scene ----------------

    // Array lengths that the code indexes.
    static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
    {
        { "GameCtrl.MoveTran", 5 }, { "GameCtrl.PropBtnNum", 2 }, { "GameCtrl.TypeSp", 3 },
        { "BattleCtrl.ReadTimeSp", 4 }, { "RecordCtrl.RecordText", 7 }, { "RecordCtrl.DateText", 7 },
        { "SelectChallengeCtrl.BtnSp", 2 }, { "SelectChallengeCtrl.BtnText", 3 }, { "SelectChallengeCtrl.BtnImg", 3 },
        { "ShopCtrl.ShowChanceText", 4 }, { "StatisticsCtrl.ShowText", 6 }, { "SuccessCtrl.ShowText", 5 }, { "SuccessCtrl.Btns", 2 },
        { "DailyChallengeCtrl.DayText", 31 }, { "DefineThemeCtrl.choose", 3 },
    };

    /// <summary>
    /// The value of every resettable static as first seen. It is null until the first Build, which
    /// only records it.
    /// </summary>
    static Dictionary<FieldInfo, object> initialStatics;

    /// <summary>
    /// A fresh world: the game's statics as at the first start, the scene built and loaded, and
    /// its first frame run.
    /// </summary>
    public static void Build()
    {
        // On later Builds this puts every game static back before any new object is made; on the
        // first Build it only records them.
        ResetStatics();
        World.Reset();

        GameObject gm = new GameObject("GameManager");
        gm.AddComponent<GameManager>();
        gm.AddComponent<AudioManager>();
        gm.AddComponent<BattleData>();
        SceneManager sm = new GameObject("SceneManager").AddComponent<SceneManager>();

        // Child offsets below are in canvas units; at this scale an offset of 100 is 1 unit of
        // Transform.position, which Drag's pointer uses.
        Transform canvas = Obj("Canvas", null, 0, 0).transform;
        canvas.localScale = Vector3.one * 0.01f;
        GameCtrl game = BuildTable(canvas);
        // The table's own Image is the one GameManager.CheckBG repaints with the chosen background
        // theme.
        gm.GetComponent<GameManager>().BG = game.GetComponent<Image>();

        sm.ForbidClickObj = Obj("ForbidClick", canvas);
        sm.ForbidClickObj.SetActive(false);
        World.Blockers.Add(sm.ForbidClickObj);

        // There is one slot per SceneName in enum order, so Scenes[(int)name] finds each panel;
        // slot 0, Main, is the table itself.
        sm.Scenes = new SceneCtrl[Enum.GetNames(typeof(SceneManager.SceneName)).Length];
        sm.Scenes[0] = game;
        for (int i = 1; i < sm.Scenes.Length; i++)
        {
            string name = ((SceneManager.SceneName)i).ToString();
            // Panel classes are found by name: Menu gives MenuCtrl, and a name with no Ctrl class
            // is tried as a class of its own.
            Type type = Type.GetType(name + "Ctrl") ?? Type.GetType(name);
            GameObject panel = Obj(name, canvas);
            panel.AddComponent<CanvasGroup>();
            sm.Scenes[i] = (SceneCtrl)panel.AddComponent(type);
            // Every panel starts inactive, with SceneList empty.
            panel.SetActive(false);
        }
        // This runs before the filling pass, so fields it sets, such as BtnShowTip, are already
        // non-null and Fill leaves them alone.
        BuildPanels(sm);

        // ToList copies the object list first because Fill adds objects while it runs; the
        // components of those new objects are not filled in turn. Only components from the game's
        // own assembly are filled, not engine ones such as Image.
        foreach (GameObject go in World.Objects.ToList())
            foreach (Component c in go.GetComponents<Component>())
                if (c.GetType().Assembly == typeof(Launcher).Assembly)
                    Fill(c);
        // What the table shows only in a battle starts hidden.
        game.ShowObj[0].SetActive(false);
        game.BtnFinish.SetActive(false);
        game.ForbidenClick.SetActive(false);
        World.Blockers.Add(game.ForbidenClick);
        // Buttons are named after the method they call: a hidden or disabled one takes no tap.
        game.Btn_RecoveryCards.name = "RecoveryAllCards";
        game.BtnFinish.name = "Finish";
        ((MenuCtrl)sm.Scenes[(int)SceneManager.SceneName.Menu]).BtnNewLiveGame.name = "NewLiveGame";
        ((DailyChallengeCtrl)sm.Scenes[(int)SceneManager.SceneName.DailyChallenge]).BtnNextMonth.name = "NextMonth";
        SuccessCtrl success = (SuccessCtrl)sm.Scenes[(int)SceneManager.SceneName.Success];
        success.Btns[0].name = "Close";
        success.Btns[1].name = "DoubleGold";
        // With the time text under its object, hiding FinishTimeObj hides the text too, and Show's
        // Texts then skips it.
        game.FinishTimeText.transform.SetParent(game.FinishTimeObj.transform, false);
        // The game type's label slides in with its tip, which a battle hides.
        foreach (Component part in new Component[] { game.TypeText, game.TypeImg, game.DateText })
            part.transform.SetParent(game.TypeTran, false);
        game.TypeTran.SetParent(game.TypeTip, false);
        // This replaces the child that Fill made for HideObj[0], so the whole type tip becomes
        // that entry.
        game.HideObj[0] = game.TypeTip.gameObject;

        // Loading comes last, once every field is filled. Then 2 s of game time pass, as after a
        // wait 2 command.
        World.Load();
        World.Wait(2);
    }

    static void ResetStatics()
    {
        // Skips Launcher, whose snapshot has to survive, compiler-made types, whose names begin
        // with <, and open generic types, whose statics cannot be read, so TJSingleton<T>'s
        // instance is never put back. Const and readonly fields are not touched.
        IEnumerable<FieldInfo> fields = typeof(Launcher).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters && t != typeof(Launcher) && !t.Name.StartsWith("<"))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).ToList();
        // The values seen on the first call are already the initial ones, so they are only
        // recorded.
        if (initialStatics == null)
        {
            initialStatics = fields.ToDictionary(f => f, f => f.GetValue(null));
            return;
        }
        foreach (FieldInfo f in fields)
        {
            object v = initialStatics[f];
            // Arrays come back as new arrays of the recorded length with default elements: a
            // static int[3] holding 1, 2, 3 returns as 0, 0, 0. Lists come back new and empty, of
            // the same type. Any other value is the recorded one, so a dictionary is the same
            // object, with whatever was added to it since.
            if (v is Array a)
                v = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            else if (v is IList)
                v = Activator.CreateInstance(v.GetType());
            f.SetValue(null, v);
        }
    }

    /// <summary>
    /// SetParent with false keeps local values, so x and y are offsets in the parent's units.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Text NewText(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<LanguageCtrl>();
        return go.AddComponent<Text>();
    }

    static Stack NewStack(string id, Stack.StackType type, Transform parent, float x, float y = 0)
    {
        // The object's name and StrID are the same id, and FindPile and Show use it: tableau 0 to
        // 6, Foundations 7, 8, 9, A, Refresh piles B and C.
        Stack s = Obj(id, parent, x, y).AddComponent<Stack>();
        s.StrID = id;
        s.Type = type;
        return s;
    }

    static PlayerData NewPlayerData(ChampionshipCtrl.PlayerData type, Transform parent)
    {
        GameObject go = Obj(type.ToString(), parent);
        // Enum values whose name ends in Head get an Image; all others get a Text with its
        // LanguageCtrl.
        if (type.ToString().EndsWith("Head"))
            go.AddComponent<Image>();
        else
        {
            go.AddComponent<LanguageCtrl>();
            go.AddComponent<Text>();
        }
        PlayerData pd = go.AddComponent<PlayerData>();
        pd.Type = type;
        return pd;
    }

    static void Items<T>(Transform parent, string prefix, int count, int first, Action<T> set) where T : Component
    {
        for (int i = 0; i < count; i++)
        {
            // Children are named prefix plus a number counted from first and placed 100 apart:
            // prefix Front with first 1 gives Front1 at 0, Front2 at 100, and so on.
            GameObject go = Obj(prefix + (i + first), parent, i * 100, 0);
            set(go.AddComponent<T>());
        }
    }

    // The table: 13 piles, the initial and cache piles, the card and hint prefabs.
    static GameCtrl BuildTable(Transform canvas)
    {
        GameObject main = Obj("Main", canvas);
        main.AddComponent<CanvasGroup>();
        main.AddComponent<Image>();
        GameCtrl game = main.AddComponent<GameCtrl>();

        Transform top = Obj("Top", main.transform, 0, 337).transform;
        game.Anchor = new[] { Obj("Anchor0", top, -239, -220).transform, Obj("Anchor1", top, 439, -220).transform };
        Transform foundations = Obj("Foundations", game.Anchor[0]).transform;
        // Each character of 789A becomes a pile id, placed by its index: 7 at 0, 8 at 100, 9 at
        // 200, A at 300.
        game.RecoveryStack = "789A".Select((c, i) => NewStack(c.ToString(), Stack.StackType.Recovery, foundations, i * 100)).ToArray();
        game.RefreshStack = NewStack("B", Stack.StackType.Refresh, game.Anchor[0], 0);
        game.RefreshStack2 = NewStack("C", Stack.StackType.Refresh2, game.Anchor[0], 0);
        game.ChangeStack = new[] { foundations, game.RefreshStack.transform, game.RefreshStack2.transform, Obj("StockMark", game.Anchor[0]).transform };

        Transform tableau = Obj("Tableau", main.transform, 0, -48.8f).transform;
        // Tableau piles 0 to 6 sit at x 100 to 700.
        game.BaseStack = Enumerable.Range(0, 7).Select(i => NewStack(i.ToString(), Stack.StackType.Base, tableau, 100 + i * 100)).ToArray();
        game.InitialStack = NewStack("InitialStack", Stack.StackType.Initial, main.transform, 700, 117);
        game.CacheStack = NewStack("CacheStack", Stack.StackType.Cache, main.transform, 0, 0);
        // Only the first two slots are set here; Fill later makes MoveTran2 to MoveTran4 for the
        // null ones.
        game.MoveTran = new Transform[5];
        game.MoveTran[0] = top;
        game.MoveTran[1] = tableau;

        GameObject board = Obj("BattleBoard", main.transform);
        foreach (ChampionshipCtrl.PlayerData pd in new[] { ChampionshipCtrl.PlayerData.Score, ChampionshipCtrl.PlayerData.Op1Score, ChampionshipCtrl.PlayerData.Op2Score, ChampionshipCtrl.PlayerData.Op3Score })
            NewPlayerData(pd, board.transform);
        Obj("Home", board.transform);   // the battle's way out
        game.ShowObj = new[] { board };
        // Fill puts a placeholder in this one slot, and Build then points it at the type tip.
        game.HideObj = new GameObject[1];
        game.ShowTipNum = NewText("ShowTipNum", main.transform);
        game.ShowTipNum.gameObject.AddComponent<CanvasGroup>();

        GameObject card = new GameObject("Cards");
        game.CardsPref = card.AddComponent<Cards>();
        game.CardsPref.CardImg = Obj("Img", card.transform).AddComponent<Image>();
        World.MakeAsset(card);
        GameObject tip = new GameObject("CardsTip");
        game.CardTipPref = tip.AddComponent<CardsTip>();
        game.CardTipPref.Img = tip.AddComponent<Image>();
        World.MakeAsset(tip);
        return game;
    }

    // What the panels' own screens hold beyond plain texts, images and buttons.
    static void BuildPanels(SceneManager sm)
    {
        Transform set = sm.Scenes[(int)SceneManager.SceneName.Set].transform;
        foreach (SetCtrl.SetData d in Enum.GetValues(typeof(SetCtrl.SetData)))
        {
            SetData toggle = Obj(d.ToString(), set).AddComponent<SetData>();
            toggle.DataType = d;
            // The ShowTip toggle also serves as the Set panel's BtnShowTip, so Fill makes no
            // separate one.
            if (d == SetCtrl.SetData.ShowTip)
                ((SetCtrl)sm.Scenes[(int)SceneManager.SceneName.Set]).BtnShowTip = toggle.gameObject;
        }

        Transform themes = Obj("ThemeItems", sm.Scenes[(int)SceneManager.SceneName.Theme].transform).transform;
        // Theme items are numbered from 0. The define-theme fronts, backs and backgrounds are
        // numbered from 1, each list as long as ThemeCtrl's count for it.
        Items<Theme>(themes, "ThemeItem", 14, 0, t => t.Type = ThemeCtrl.Type.theme);
        Transform define = sm.Scenes[(int)SceneManager.SceneName.DefineTheme].transform;
        Items<Theme>(Obj("Fronts", define).transform, "Front", ThemeCtrl.FrontCount, 1, t => t.Type = ThemeCtrl.Type.front);
        Items<Theme>(Obj("Backs", define).transform, "Back", ThemeCtrl.BackCount, 1, t => t.Type = ThemeCtrl.Type.back);
        Items<Theme>(Obj("Bgs", define).transform, "Bg", ThemeCtrl.ThemeCount, 1, t => t.Type = ThemeCtrl.Type.bg);

        // Heads holds only these twelve children, so each HeadItem's sibling index, the ID it
        // selects, runs 0 to 11 while the names run Head1 to Head12.
        Items<HeadItem>(Obj("Heads", sm.Scenes[(int)SceneManager.SceneName.SelectHead].transform).transform, "Head", 12, 1, h => { });

        Transform champion = sm.Scenes[(int)SceneManager.SceneName.Championship].transform;
        foreach (ChampionshipCtrl.PlayerData pd in new[] { ChampionshipCtrl.PlayerData.Head, ChampionshipCtrl.PlayerData.Name, ChampionshipCtrl.PlayerData.BattleScore,
            ChampionshipCtrl.PlayerData.Gold, ChampionshipCtrl.PlayerData.PropNum, ChampionshipCtrl.PlayerData.Challenge1CD,
            ChampionshipCtrl.PlayerData.Challenge2CD, ChampionshipCtrl.PlayerData.Challenge3CD, ChampionshipCtrl.PlayerData.Challenge4CD })
            NewPlayerData(pd, champion);

        Transform finish = sm.Scenes[(int)SceneManager.SceneName.BattleFinish].transform;
        for (int i = 0; i < 4; i++)
            NewPlayerData(ChampionshipCtrl.PlayerData.Score + 3 * i, finish);
        // The reward is part of the medal, which a loss hides.
        BattleFinishCtrl result = finish.GetComponent<BattleFinishCtrl>();
        result.MedalObj = Obj("MedalObj", finish);
        result.AddScoreText = NewText("AddScoreText", result.MedalObj.transform);

        // The battle intro: two players on one board, four on the other.
        BattleCtrl battle = (BattleCtrl)sm.Scenes[(int)SceneManager.SceneName.Battle];
        battle.Board = new[] { Obj("Board2", battle.transform), Obj("Board4", battle.transform) };
        battle.A1Player = new Transform[2];
        battle.A2Player = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            for (int b = 0; b < 2; b++)
            {
                // Board2 takes only players 0 and 1, while Board4 takes all four. So players 0 and
                // 1 are built twice and players 2 and 3 once.
                if (b == 0 && i > 1)
                    continue;
                Transform player = Obj("Player" + i, battle.Board[b].transform).transform;
                // Head + 3 * i and Name + 3 * i pick player i's entries by the same three-place
                // step the finish panel uses.
                NewPlayerData(ChampionshipCtrl.PlayerData.Head + 3 * i, player);
                NewPlayerData(ChampionshipCtrl.PlayerData.Name + 3 * i, player);
                (b == 0 ? battle.A1Player : battle.A2Player)[i] = player;
            }
        }
        battle.Board[0].SetActive(false);
        battle.Board[1].SetActive(false);
    }

    // Fills the component's empty fields with children named after them.
    static void Fill(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Fields marked HideInInspector are skipped, whether null or not.
            if (f.IsDefined(typeof(HideInInspector)))
                continue;
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Only GameObject, Sprite or Component fields, single or as arrays, are made; numbers,
            // strings and other fields are left alone.
            if (type != typeof(GameObject) && type != typeof(Sprite) && !typeof(Component).IsAssignableFrom(type))
                continue;
            if (!f.FieldType.IsArray)
            {
                // A field already set, by the code above or by the class itself, is kept.
                if (f.GetValue(c) == null)
                    f.SetValue(c, Make(type, f.Name, c));
                continue;
            }
            // A null array takes its length from Lengths under TypeName.field; a pair not listed
            // there throws KeyNotFoundException, which Build does not catch. Null elements are
            // named field plus index, for example DayText0 to DayText30.
            Array a = (Array)f.GetValue(c) ?? Array.CreateInstance(type, Lengths[c.GetType().Name + "." + f.Name]);
            for (int i = 0; i < a.Length; i++)
                if (a.GetValue(i) == null)
                    a.SetValue(Make(type, f.Name + i, c), i);
            f.SetValue(c, a);
        }
    }

    static object Make(Type type, string name, Component owner)
    {
        // Sprites are loaded rather than made, and no child is created: GameCtrl's TypeSp0 loads
        // GameCtrl/TypeSp0.
        if (type == typeof(Sprite))
            return Resources.Load<Sprite>(owner.GetType().Name + "/" + name);
        if (type == typeof(PlayerData))
        {
            // Every PlayerData made here has type Challenge1CD, whatever the field; only its name
            // follows the field.
            PlayerData pd = NewPlayerData(ChampionshipCtrl.PlayerData.Challenge1CD, owner.transform);
            pd.name = name;
            return pd;
        }
        if (type == typeof(Text))
            return NewText(name, owner.transform);
        GameObject go = Obj(name, owner.transform);
        if (type == typeof(GameObject))
            return go;
        if (type == typeof(Transform))
            return go.transform;
        // Any other component is added to a fresh child named after the field; for a Button field,
        // that child gets a Button.
        return go.AddComponent(type);
    }

    //---------------- The console ----------------

    /// <summary>
    /// One console command: show, press, drag, wait. Every command but wait lets 1 s pass after it.
    /// </summary>
    public static string Run(string command)
    {
        // An empty command leaves p empty, so p[0] throws IndexOutOfRangeException and the answer
        // is an error line.
        string[] p = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string result;
        try
        {
            switch (p[0])
            {
                case "show":
                    result = Show();
                    break;
                case "wait":
                    // The seconds are parsed in invariant culture, so 0.5 works on any locale. A
                    // wait prints nothing and adds no extra second.
                    World.Wait(float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
                    return "";
                case "press":
                    // Arguments after the method name go through Value, so press X M 3 true passes
                    // int 3 and bool true.
                    result = Press(p[1], p[2], p.Skip(3).Select(Value).ToArray());
                    break;
                case "drag":
                    // drag 0 2 7 takes the card at index 2 of tableau pile 0 to foundation pile 7.
                    result = Drag(FindPile(p[1]), int.Parse(p[2]), FindPile(p[3]));
                    break;
                default:
                    return "unknown command: " + p[0] + "\n";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is MissingMethodException || e is KeyNotFoundException || e is OverflowException || e is InvalidCastException)
        {
            return "error: " + e.Message + "\n";
        }
        // Each command that gets here lets one second of game time pass, so tweens and delays
        // shorter than that finish before the next command.
        World.Wait(1);
        return result.EndsWith("\n") ? result : result + "\n";
    }

    static object Value(string s)
    {
        int i;
        bool b;
        // A number becomes an int, and true or false in any letter case becomes a bool; everything
        // else stays a string.
        if (int.TryParse(s, out i)) return i;
        if (bool.TryParse(s, out b)) return b;
        return s;
    }

    static string Press(string name, string method, object[] args)
    {
        // The target is the first object with that name holding a public method of that name and
        // argument count; argument types are not checked here.
        GameObject target = World.Objects.FirstOrDefault(g => g.name == name && g.GetComponents<Component>().Any(c => c.GetType().GetMethods().Any(m => m.Name == method && m.GetParameters().Length == args.Length)));
        if (target == null)
            throw new MissingMethodException(name, method);
        // If no descendant carries the method's name, nothing is checked here and the tap goes
        // straight to World.Tap, whose false reads as blocked.
        Transform button = Descendants(target.transform).FirstOrDefault(t => t.name == method);
        if (button != null && (!button.gameObject.activeInHierarchy || button.GetComponent<Button>() != null && !button.GetComponent<Button>().enabled))
            return "blocked";
        return World.Tap(target, method, args) ? "ok" : "blocked";
    }

    static Stack FindPile(string id)
    {
        GameCtrl g = GameCtrl.instance;
        // Only tableau, Foundations and Refresh piles can be named; InitialStack and CacheStack
        // cannot.
        Stack s = g.BaseStack.Concat(g.RecoveryStack).Concat(new[] { g.RefreshStack, g.RefreshStack2 }).FirstOrDefault(x => x.StrID == id);
        if (s == null)
            throw new KeyNotFoundException("no pile " + id);
        return s;
    }

    static string Drag(Stack from, int index, Stack to)
    {
        // Index 0 is the first card in the pile's CardsList.
        if (index < 0 || index >= from.CardsList.Count)
            return "no card";
        Cards card = from.CardsList[index];
        if (!World.PointerDown(card.gameObject, card.transform.position))
            return "blocked";
        // A card the game picks up moves into CacheStack; if it is still elsewhere, nothing more
        // is sent.
        if (card.CurrentStack != GameCtrl.instance.CacheStack)
            return "not picked up";
        World.Frame();
        // A tableau target takes the pointer to AddCardPos, where its next card would go; any
        // other pile takes it to the pile's own position.
        World.PointerMove(to.Type == Stack.StackType.Base ? to.AddCardPos : to.transform.position);
        World.Frame();
        World.PointerUp(card.gameObject);
        // A drop on the pile the card came from always reads returned.
        return card.CurrentStack == to && to != from ? "moved" : "returned";
    }

    public static string Label(Cards c)
    {
        // A face-down card shows ##. A face-up card shows rank then suit: Point 10 with Suit 2
        // gives TH, and Point 1 with Suit 1 gives AS.
        return c.Side == Cards.SideType.reverse ? "##" : "A23456789TJQK"[c.Point - 1].ToString() + "SHCD"[(int)c.Suit - 1];
    }

    static string Texts(GameObject root)
    {
        // Lists only active objects with non-empty text, each as name=text, two spaces apart.
        return string.Join("  ", Descendants(root.transform)
            .Where(t => t.gameObject.activeInHierarchy && t.GetComponent<Text>() != null && t.GetComponent<Text>().text.Length > 0)
            .Select(t => t.name + "=" + t.GetComponent<Text>().text));
    }

    /// <summary>
    /// Depth-first: each child comes before its own children, and the root itself is left out.
    /// </summary>
    static IEnumerable<Transform> Descendants(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            yield return t.GetChild(i);
            foreach (Transform d in Descendants(t.GetChild(i)))
                yield return d;
        }
    }

    static string Show()
    {
        GameCtrl g = GameCtrl.instance;
        StringBuilder sb = new StringBuilder();
        // Panels print in opening order with the top one last, and only that top panel's texts are
        // listed.
        sb.AppendLine("panels: " + (SceneManager.SceneList.Count == 0 ? "none" : string.Join(" > ", SceneManager.SceneList)));
        if (SceneManager.SceneList.Count > 0)
            sb.AppendLine(SceneManager.CurrentScene + ": " + Texts(SceneManager.instance.Scenes[(int)SceneManager.CurrentScene].gameObject));
        sb.AppendLine("table: " + Texts(g.gameObject));
        Stack[] piles = g.BaseStack.Concat(g.RecoveryStack).Concat(new[] { g.RefreshStack, g.RefreshStack2 }).ToArray();
        foreach (Stack s in piles)
            sb.AppendLine(s.StrID + ": " + string.Join(" ", s.CardsList.Select(Label)));
        Cards[] cards = piles.SelectMany(s => s.CardsList).ToArray();
        // The theme line names the sprites of the first face-up and the first face-down card in
        // pile order; a dash means there is no such card.
        Cards up = cards.FirstOrDefault(c => c.Side == Cards.SideType.obverse), down = cards.FirstOrDefault(c => c.Side == Cards.SideType.reverse);
        sb.AppendLine("theme: background=" + GameManager.instance.BG.sprite.name + "  face=" + (up == null ? "-" : up.CardImg.sprite.name) + "  back=" + (down == null ? "-" : down.CardImg.sprite.name));
        // A hint line appears only while some CardsTip object exists.
        if (World.Objects.Any(o => o.GetComponent<CardsTip>() != null))
        {
            IList tips = (IList)typeof(GameCtrl).GetField("TipList1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(g);
            int n = (int)typeof(GameCtrl).GetField("TipCount", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(g);
            // TipCount counts from 1: with three hints, TipCount 1 gives the first and TipCount 4
            // wraps back to the first. An empty list prints stock.
            object tip = tips.Count > 0 ? tips[(n - 1) % tips.Count] : null;
            sb.AppendLine("hint: " + (tip == null ? "stock" : Label((Cards)tip.GetType().GetField("TipCard").GetValue(tip)) + " -> " + ((Stack)tip.GetType().GetField("TipStack").GetValue(tip)).StrID));
        }
        List<string> buttons = new List<string>();
        if (g.Btn_RecoveryCards.activeInHierarchy) buttons.Add("auto-complete");
        if (g.BtnFinish.activeInHierarchy) buttons.Add("finish");
        if (buttons.Count > 0)
            sb.AppendLine("buttons: " + string.Join(", ", buttons));
        return sb.ToString();
    }
}
