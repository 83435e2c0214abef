using UnityEngine;

/// <summary>
/// The battle under way: the simulated opponents play, and who has finished is counted.
/// Player 0 is the player, 1-3 the opponents.
/// </summary>
public class BattleData : MonoBehaviour
{
    public static int FinishCount;

    static bool[] finished = new bool[4];
    static float[] nextScore = new float[4];
    static float[] finishAt = new float[4];
    static float elapsed;
    static bool running;

    static int Players
    {
        get { return ChampionshipCtrl.BattleID % 2 == 1 ? 2 : 4; }
    }

    /// <summary>
    /// Called when a battle is chosen: the opponents' pace is drawn.
    /// </summary>
    public static void Begin()
    {
        FinishCount = 0;
        elapsed = 0;
        running = false;
        for (int i = 0; i < 4; i++)
        {
            finished[i] = false;
            nextScore[i] = Random.Range(2f, 6f);
            finishAt[i] = Random.Range(90f, 240f);
        }
    }

    public static void Finish(int _player)
    {
        if (finished[_player])
            return;
        finished[_player] = true;
        FinishCount++;
        if (_player == 0)
        {
            GameCtrl.bo_start = false;
            GameCtrl.instance.ForbidenClick.SetActive(true);
        }
        if (FinishCount == Players)
        {
            running = false;
            GameCtrl.instance.FinishReadFinishTime();
        }
        else if (FinishCount == 1)
            GameCtrl.instance.StartReadFinishTime();
    }

    void Update()
    {
        if (!ChampionshipCtrl.Bo_Battle)
            return;
        // The opponents start with the player's first dealt game and stop once the result or the
        // championship screen is up.
        if (!running && FinishCount == 0 && elapsed == 0 && GameCtrl.bo_start)
            running = true;
        if (!running)
            return;
        if (SceneManager.SceneList.Contains(SceneManager.SceneName.BattleFinish) || SceneManager.SceneList.Contains(SceneManager.SceneName.Championship))
        {
            running = false;
            return;
        }
        elapsed += Time.deltaTime;
        for (int i = 1; i < Players && running; i++)
        {
            if (finished[i])
                continue;
            if (elapsed >= nextScore[i])
            {
                nextScore[i] += Random.Range(2f, 6f);
                if (i == 1) ChampionshipCtrl.Op1Score += 10;
                else if (i == 2) ChampionshipCtrl.Op2Score += 10;
                else ChampionshipCtrl.Op3Score += 10;
            }
            // A whole deck home (52 x 10) ends an opponent's game as its time does.
            if (elapsed >= finishAt[i] || (i == 1 ? ChampionshipCtrl.Op1Score : i == 2 ? ChampionshipCtrl.Op2Score : ChampionshipCtrl.Op3Score) >= 520)
                Finish(i);
        }
    }
}
