/*
 * Shows the result of a finished championship battle and applies it to progress. On enable the
 * player wins if their score equals the highest of the four scores, so a tie counts as a win. A
 * win raises WinCount and BattleScore and shows the medal; a loss clears WinCount and sets a
 * cooldown. Sure returns to the championship scene and, after a win, plays the medal effect there.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BattleFinishCtrl : SceneCtrl
{
    public GameObject MedalObj;
    public Text ShowText;
    public Text AddScoreText;
    public Sprite Sp1;
    public Sprite Sp2;
    public Image Img1;
    public Image Img2;

    int MaxScore;

    bool bo_success = false;

    public override void CloseScene()
    {
        // SetUpdate(true) lets the 0.1 s fade run even when Time.timeScale is zero.
        CG.DOFade(0, 0.1f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(()=> {

            gameObject.SetActive(false);
            
        });
        
    }

    private void OnEnable()
    {
        GameCtrl.instance.ForbidenClick.SetActive(false);

        GameCtrl.bo_start = false;
        MaxScore = Mathf.Max(ChampionshipCtrl.Score, ChampionshipCtrl.Op1Score);
        MaxScore = Mathf.Max(MaxScore, ChampionshipCtrl.Op2Score);
        MaxScore = Mathf.Max(MaxScore, ChampionshipCtrl.Op3Score);

        if (MaxScore == ChampionshipCtrl.Score)
        {
            bo_success = true;
            AudioManager.Play(7, false);
            ChampionshipCtrl.WinCount++;
            ShowText.text = "获胜";
            ShowText.color = new Color32(211, 118, 63, 255);

            // The reward is 30 minus 20 for odd IDs: BattleID 1 or 3 gives +10, and 2 or 4 gives
            // +30.
            ChampionshipCtrl.BattleScore += 30 - ChampionshipCtrl.BattleID % 2*20;
            AddScoreText.text = "+" + (30 - ChampionshipCtrl.BattleID % 2 * 20);

            MedalObj.SetActive(true);
            Img1.overrideSprite = Sp1;
            Img2.overrideSprite = Sp2;
        }
        else
        {
            bo_success = false;
            AudioManager.Play(12, false);
            ChampionshipCtrl.WinCount = 0;
            ShowText.text = "失败";

            MedalObj.SetActive(false);
            ShowText.color = new Color32(122, 122, 122, 255);
            ChampionshipCtrl.SetCD(1800);
            // A null override makes each Image fall back to its own sprite.
            Img1.overrideSprite = null;
            Img2.overrideSprite = null;
        }

        // Called after the text is set so the language component works from the new string.
        ShowText.GetComponent<LanguageCtrl>().ReCheck();

        // IDs other than 1 to 4 send no event.
        switch (ChampionshipCtrl.BattleID)
        {
            case 1:
                TJGA.Event("finish_1cards_two_player");
                break;
            case 2:
                TJGA.Event("finish_1cards_four_player");
                break;
            case 3:
                TJGA.Event("finish_3cards_two_player");
                break;
            case 4:
                TJGA.Event("finish_3cards_four_player");
                break;
            default:
                break;
        }
    }

    public void Sure()
    {
        SceneManager.instance.CloseScene(SceneManager.SceneName.BattleFinish);
        SceneManager.instance.OpenScene(SceneManager.SceneName.Championship);

        if (bo_success)
        {
            AudioManager.Play(14, false);
            ChampionshipCtrl.instance.MedalEffect.Play();
        }
        else
        {
            AudioManager.Play(6, false);
        }
        
    }

}
