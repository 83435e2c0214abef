/*
 * Builds winnable deals on demand. A CardsGroupArray makes group n for its draw count once and
 * caches it: it shuffles with a seed from draw, index and attempt, and keeps the first deck the
 * solver wins within 20000 positions. The solver deals the deck onto a Board and searches depth
 * first. It records each position's Key so no position is expanded twice, and takes a safe
 * foundation move before any other. The move codes on the path that fills all four foundations
 * form the solution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// 活局牌局: winnable deals with their solutions. A deck is 104 characters, two a card (point 1-9,
/// T, J, Q, K, then suit 1-4): the first 28 go to the tableau in the deal's row order, the last 24
/// to the stock, the last one on top. A solution is a run of three-character moves as
/// GameCtrl.MoveCard reads them: from, to, count; piles 0-6 tableau, 7, 8, 9, A foundations, B
/// stock, C waste. Groups are made on first use: a deck shuffled from a seed fixed by the draw
/// count and index is kept when the solver below wins it with that draw count, else the next seed.
/// </summary>
public static class DataManager
{
    public class CardsGroup
    {
        public string deck;
        public string solution;
    }

    public class CardsGroupArray
    {
        readonly int draw;
        readonly Dictionary<int, CardsGroup> made = new Dictionary<int, CardsGroup>();

        public CardsGroupArray(int _draw)
        {
            draw = _draw;
        }

        public int Length
        {
            get { return 3000; }
        }

        public CardsGroup this[int index]
        {
            get
            {
                if (index < 0 || index >= Length)
                    throw new IndexOutOfRangeException();
                CardsGroup group;
                if (!made.TryGetValue(index, out group))
                {
                    // Attempts run 0, 1, 2 and so on until a deck is solved, so a given draw count
                    // and index build the same group each time.
                    for (int attempt = 0; group == null; attempt++)
                    {
                        // For example, draw 3, index 5 and attempt 2 give the seed
                        // (3*3000+5)*1000+2 = 9005002.
                        string deck = Shuffle(new Random((draw * 3000 + index) * 1000 + attempt));
                        string solution = Solve(deck, draw, 20000);
                        if (solution != null)
                            group = new CardsGroup { deck = deck, solution = solution };
                    }
                    made[index] = group;
                }
                return group;
            }
        }
    }

    public static readonly CardsGroupArray CardsGroup1Array = new CardsGroupArray(1);
    public static readonly CardsGroupArray CardsGroup3Array = new CardsGroupArray(3);

    // Decks the solver wins in few moves, dealt first to a new player.
    public static readonly string[] EasyCardsGroup =
    {
        "63J434213274T1K323J243Q271K1J3T22283723133811311Q3T484K262Q153519452K44264247354Q4T34161924412911493J182",
        "2132J141T4K12314Q334Q1Q4J411737133T294629344835374K464Q27242T3138461T1K35451K212J33192818263J22443229152",
        "K1J45374J3648213128324T39211J1Q352K362223173T46334713394427251812141T2K4328443Q2Q444542361K21491J293Q1T1",
        "T183Q114K48133134291Q24324T264713244T392Q3K2621223617374T441J4945134637222528284J1J33121K1Q45393J211K354",
        "K2Q431K1T26174911244549421J151225342328283926473K413J44134T472J3T12463842352J21162Q34371T3Q1K381Q2931433",
    };

    /// <summary>
    /// The next easy deck; GameCtrl.EasyGroupID moves on.
    /// </summary>
    public static string GetEasyCardsGroup()
    {
        string deck = EasyCardsGroup[GameCtrl.EasyGroupID];
        GameCtrl.EasyGroupID++;
        return deck;
    }

    const string Points = "123456789TJQK";

    static string Shuffle(Random random)
    {
        // Card c has suit c/13+1 and point c%13+1. A Fisher-Yates pass shuffles the cards, and
        // each is written as its point character, then its suit digit, so card 14 becomes "22".
        int[] cards = Enumerable.Range(0, 52).ToArray();
        for (int i = 51; i > 0; i--)
        {
            int j = random.Next(i + 1);
            int t = cards[i]; cards[i] = cards[j]; cards[j] = t;
        }
        return string.Concat(cards.Select(c => Points[c % 13].ToString() + (c / 13 + 1)));
    }

    //---------------- Solver ----------------

    class Board
    {
        public List<int>[] tab = new List<int>[7];
        /// <summary>
        /// down[i] is the index of column i's first face-up card, which is also its count of
        /// face-down cards.
        /// </summary>
        public int[] down = new int[7];
        /// <summary>
        /// found holds each foundation's top point and foundSuit its suit, both 0 while the
        /// foundation is empty.
        /// </summary>
        public int[] found = new int[4];
        public int[] foundSuit = new int[4];
        public List<int> stock = new List<int>();
        public List<int> waste = new List<int>();

        /// <summary>
        /// Every list and array is copied, so trying a move never changes the position it came
        /// from.
        /// </summary>
        public Board Clone()
        {
            Board b = new Board { down = (int[])down.Clone(), found = (int[])found.Clone(), foundSuit = (int[])foundSuit.Clone(), stock = new List<int>(stock), waste = new List<int>(waste) };
            for (int i = 0; i < 7; i++)
                b.tab[i] = new List<int>(tab[i]);
            return b;
        }

        public string Key()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 7; i++)
            {
                sb.Append((char)('a' + down[i]));
                foreach (int c in tab[i]) sb.Append((char)('0' + c));
                sb.Append('|');
            }
            foreach (int f in found) sb.Append((char)('a' + f));
            foreach (int c in stock) sb.Append((char)('0' + c));
            sb.Append('/');
            foreach (int c in waste) sb.Append((char)('0' + c));
            return sb.ToString();
        }
    }

    static int Suit(int c) { return c / 13 + 1; }
    static int Point(int c) { return c % 13 + 1; }
    static bool Red(int c) { return Suit(c) == 2 || Suit(c) == 4; }
    static char Count(int n) { return "0123456789ABCDEF"[n]; }

    static Board Deal(string deck)
    {
        Board b = new Board();
        for (int i = 0; i < 7; i++)
            b.tab[i] = new List<int>();
        int[] cards = new int[52];
        // For example, "T3" maps to (3-1)*13 + 9 = 35.
        for (int i = 0; i < 52; i++)
            cards[i] = (deck[i * 2 + 1] - '1') * 13 + Points.IndexOf(deck[i * 2]);
        // Cards are dealt row by row: one to each of columns 0-6, then one to each of columns 1-6,
        // and so on, so column i gets i+1 cards.
        int id1 = -1, id2 = 0;
        for (int i = 0; i < 28; i++)
        {
            if (++id1 > 6)
                id1 = ++id2;
            b.tab[id1].Add(cards[i]);
        }
        for (int i = 0; i < 7; i++)
            b.down[i] = i;
        // The last deck card ends up at the stock's end, which draws take first.
        for (int i = 28; i < 52; i++)
            b.stock.Add(cards[i]);
        return b;
    }

    // The foundation a card goes to, or -1.
    static int FoundationFor(Board b, int c)
    {
        // An ace takes the first empty foundation. Any other card needs the foundation of its suit
        // at one lower point.
        for (int i = 0; i < 4; i++)
            if (Point(c) == 1 ? b.found[i] == 0 : b.foundSuit[i] == Suit(c) && b.found[i] == Point(c) - 1)
                return i;
        return -1;
    }

    // A card that no card of the other colour can still need to lie on.
    static bool Safe(Board b, int c)
    {
        // Aces and twos are always safe. Otherwise both foundations of the other colour must hold
        // at least point - 1. For example, a red 5 is safe once both black foundations reach 4.
        if (Point(c) <= 2)
            return true;
        int need = 0;
        for (int i = 0; i < 4; i++)
            if (b.foundSuit[i] != 0 && Red((b.foundSuit[i] - 1) * 13) != Red(c) && b.found[i] >= Point(c) - 1)
                need++;
        return need == 2;
    }

    static void Take(Board b, int col, int from)
    {
        b.tab[col].RemoveRange(from, b.tab[col].Count - from);
        // If the face-down boundary now lies past the top, it drops to the new top, which turns
        // that card up. For example, a column of 3 with down 2 loses its top and gets down 1.
        if (b.down[col] >= b.tab[col].Count)
            b.down[col] = Math.Max(0, b.tab[col].Count - 1);
    }

    // A source: 0-6 a tableau column's top, 7 the waste's top.
    static KeyValuePair<string, Board> ToFoundation(Board b, int src)
    {
        // The default pair has a null Key, which callers test for.
        List<int> pile = src == 7 ? b.waste : b.tab[src];
        if (pile.Count == 0)
            return default(KeyValuePair<string, Board>);
        int c = pile[pile.Count - 1];
        int f = FoundationFor(b, c);
        if (f < 0)
            return default(KeyValuePair<string, Board>);
        Board n = b.Clone();
        if (src == 7) n.waste.RemoveAt(n.waste.Count - 1);
        else Take(n, src, n.tab[src].Count - 1);
        n.found[f] = Point(c);
        n.foundSuit[f] = Suit(c);
        // For example, column 3 to the second foundation gives "381".
        return new KeyValuePair<string, Board>((src == 7 ? "C" : src.ToString()) + "789A"[f] + "1", n);
    }

    static bool Fits(Board b, int c, int col)
    {
        List<int> t = b.tab[col];
        if (t.Count == 0)
            return Point(c) == 13;
        int top = t[t.Count - 1];
        return Point(top) == Point(c) + 1 && Red(top) != Red(c);
    }

    static List<KeyValuePair<string, Board>> Moves(Board b, int draw)
    {
        List<KeyValuePair<string, Board>> moves = new List<KeyValuePair<string, Board>>();
        for (int src = 0; src < 8; src++)
        {
            KeyValuePair<string, Board> m = ToFoundation(b, src);
            if (m.Key != null)
                moves.Add(m);
        }
        // Runs that uncover a face-down card come first, the most face-down cards first.
        foreach (int a in Enumerable.Range(0, 7).OrderByDescending(i => b.down[i]))
        {
            List<int> t = b.tab[a];
            for (int i = b.down[a]; i < t.Count; i++)
            {
                // A run whose base sits above the lowest face-up card is tried only when the card
                // beneath it could then go to a foundation.
                if (i > b.down[a] && FoundationFor(b, t[i - 1]) < 0)
                    continue;
                bool triedEmpty = false;
                for (int col = 0; col < 7; col++)
                {
                    if (col == a || !Fits(b, t[i], col))
                        continue;
                    // Moving a whole column into an empty one changes nothing, and empty columns
                    // are alike, so only the first empty target is tried.
                    if (b.tab[col].Count == 0 && (i == 0 || triedEmpty))
                        continue;
                    triedEmpty |= b.tab[col].Count == 0;
                    Board n = b.Clone();
                    n.tab[col].AddRange(t.GetRange(i, t.Count - i));
                    Take(n, a, i);
                    moves.Add(new KeyValuePair<string, Board>(a.ToString() + col + Count(t.Count - i), n));
                }
            }
        }
        if (b.waste.Count > 0)
        {
            int c = b.waste[b.waste.Count - 1];
            for (int col = 0; col < 7; col++)
            {
                if (!Fits(b, c, col))
                    continue;
                Board n = b.Clone();
                n.waste.RemoveAt(n.waste.Count - 1);
                n.tab[col].Add(c);
                moves.Add(new KeyValuePair<string, Board>("C" + col + "1", n));
                // Once the waste card is placed in an empty column, the loop stops, so later
                // columns are not tried.
                if (b.tab[col].Count == 0)
                    break;
            }
        }
        if (b.stock.Count > 0)
        {
            Board n = b.Clone();
            // For example, draw 3 with two cards left in the stock moves both and gives the code
            // "BC2".
            int k = Math.Min(draw, n.stock.Count);
            for (int i = 0; i < k; i++)
            {
                n.waste.Add(n.stock[n.stock.Count - 1]);
                n.stock.RemoveAt(n.stock.Count - 1);
            }
            moves.Add(new KeyValuePair<string, Board>("BC" + k, n));
        }
        else if (b.waste.Count > 0)
        {
            Board n = b.Clone();
            // Reversing puts the first-drawn waste card at the stock's end, so it is drawn first
            // again.
            n.stock = Enumerable.Reverse(n.waste).ToList();
            n.waste.Clear();
            moves.Add(new KeyValuePair<string, Board>("CB1", n));
        }
        return moves;
    }

    /// <summary>
    /// Wins the deck with the draw count, knowing the face-down cards, within a bound on the
    /// positions searched; the moves, or null.
    /// </summary>
    public static string Solve(string deck, int draw, int budget)
    {
        List<string> path = new List<string>();
        HashSet<string> seen = new HashSet<string>();
        int nodes = 0;
        // One seen set and one node count span the whole search, so the budget bounds all of it.
        return Search(Deal(deck), draw, seen, path, ref nodes, budget) ? string.Concat(path) : null;
    }

    static bool Search(Board b, int draw, HashSet<string> seen, List<string> path, ref int nodes, int budget)
    {
        // The win is checked before the budget, so a finished board counts even past it.
        if (b.found.Sum() == 52)
            return true;
        if (++nodes > budget || !seen.Add(b.Key()))
            return false;
        // A safe move to a foundation is made without looking at the others.
        for (int src = 0; src < 8; src++)
        {
            KeyValuePair<string, Board> m = ToFoundation(b, src);
            List<int> pile = src == 7 ? b.waste : b.tab[src];
            // Only the first safe move is followed. If its branch fails, this position fails
            // without trying Moves.
            if (m.Key != null && Safe(b, pile[pile.Count - 1]))
            {
                path.Add(m.Key);
                if (Search(m.Value, draw, seen, path, ref nodes, budget))
                    return true;
                path.RemoveAt(path.Count - 1);
                return false;
            }
        }
        foreach (KeyValuePair<string, Board> m in Moves(b, draw))
        {
            path.Add(m.Key);
            if (Search(m.Value, draw, seen, path, ref nodes, budget))
                return true;
            path.RemoveAt(path.Count - 1);
        }
        return false;
    }
}
