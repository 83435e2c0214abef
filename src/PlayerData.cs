/*
 * Binds one UI element to one championship value chosen by Type: a head sprite, a name, a score,
 * gold, prop count or a challenge cooldown. On enable it draws the value once and subscribes to
 * EventCheckPlayerData, whose argument names the type that changed. Cooldown types also poll every
 * second while enabled. When their cooldown reaches zero they stop polling, close the cooldown
 * popup for the current battle and show the challenge label. Disabling undoes both the
 * subscription and the polling.
 */
using UnityEngine;
using UnityEngine.UI;
using static ChampionshipCtrl;

public class PlayerData : MonoBehaviour
{
    public ChampionshipCtrl.PlayerData Type;

    /// <summary>
    /// Looked up on every access, so the GameObject must carry an Image for head types and a Text
    /// for the rest.
    /// </summary>
    private Image HeadImg { get { return GetComponent<Image>(); } }
    private Text ShowText { get { return GetComponent<Text>(); } }

    private void OnEnable()
    {
        // Drawn once immediately so the element is correct before any event fires.
        Check(Type);
        ChampionshipCtrl.EventCheckPlayerData += Check;

        if (Type == ChampionshipCtrl.PlayerData.Challenge1CD || Type == ChampionshipCtrl.PlayerData.Challenge2CD || Type == ChampionshipCtrl.PlayerData.Challenge3CD || Type == ChampionshipCtrl.PlayerData.Challenge4CD)
        {
            // The first tick comes after 1 s and then every second, matching the one-second
            // resolution of the countdown text.
            InvokeRepeating("SecondRepeat", 1, 1);
        }
    }
    private void OnDisable()
    {
        // Unsubscribing here keeps the static event from calling into a disabled component.
        ChampionshipCtrl.EventCheckPlayerData -= Check;

        if (Type == ChampionshipCtrl.PlayerData.Challenge1CD || Type == ChampionshipCtrl.PlayerData.Challenge2CD || Type == ChampionshipCtrl.PlayerData.Challenge3CD || Type == ChampionshipCtrl.PlayerData.Challenge4CD)
        {
            CancelInvoke("SecondRepeat");
        }
    }

    void Check(ChampionshipCtrl.PlayerData _pd)
    {
        // Every subscribed element receives each event call, and only the ones whose Type matches
        // the changed type redraw.
        if (Type != _pd) return;

        switch (Type)
        {
            case ChampionshipCtrl.PlayerData.Head:
                
                // Head IDs are zero-based while file names start at 1: HeadID 0 loads Head/1.png.
                HeadImg.sprite = SpriteManager.Load("Head/" + (ChampionshipCtrl.HeadID + 1) + ".png");
                break;
            case ChampionshipCtrl.PlayerData.Name:
                ShowText.text = ChampionshipCtrl.Name;
                break;
            case ChampionshipCtrl.PlayerData.Score:
                ShowText.text = ChampionshipCtrl.Score.ToString();
                break;
            case ChampionshipCtrl.PlayerData.Op1Head:
                HeadImg.sprite = SpriteManager.Load("Head/" + (ChampionshipCtrl.Op1HeadID + 1) + ".png");
                break;
            case ChampionshipCtrl.PlayerData.Op1Name:
                ShowText.text = ChampionshipCtrl.Op1Name;
                break;
            case ChampionshipCtrl.PlayerData.Op1Score:
                ShowText.text = ChampionshipCtrl.Op1Score.ToString();
                break;
            case ChampionshipCtrl.PlayerData.Op2Head:
                HeadImg.sprite = SpriteManager.Load("Head/" + (ChampionshipCtrl.Op2HeadID + 1) + ".png");
                break;
            case ChampionshipCtrl.PlayerData.Op2Name:
                ShowText.text = ChampionshipCtrl.Op2Name;
                break;
            case ChampionshipCtrl.PlayerData.Op2Score:
                ShowText.text = ChampionshipCtrl.Op2Score.ToString();
                break;
            case ChampionshipCtrl.PlayerData.Op3Head:
                HeadImg.sprite = SpriteManager.Load("Head/" + (ChampionshipCtrl.Op3HeadID + 1) + ".png");
                break;
            case ChampionshipCtrl.PlayerData.Op3Name:
                ShowText.text = ChampionshipCtrl.Op3Name;
                break;
            case ChampionshipCtrl.PlayerData.Op3Score:
                ShowText.text = ChampionshipCtrl.Op3Score.ToString();
                break;
            case ChampionshipCtrl.PlayerData.BattleScore:
                ShowText.text = ChampionshipCtrl.BattleScore.ToString();
                break;
            case ChampionshipCtrl.PlayerData.Challenge1CD:
                // Zero cancels the per-second repeat, so after that this label changes only
                // through the event until the object is enabled again.
                if (ChampionshipCtrl.Challenge1CD == 0)
                {
                    CancelInvoke("SecondRepeat");
                    // The popup is closed only when the battle whose cooldown ended is the current
                    // one; other battles' labels leave it open.
                    if (ChampionshipCtrl.BattleID == 1) SceneManager.instance.CloseScene(SceneManager.SceneName.BattleCDTip);
                    // ReCheck follows the text change so the language component sees the new
                    // string.
                    ShowText.text = "挑战"; ShowText.GetComponent<LanguageCtrl>().ReCheck();
                }
                else
                {
                    // Minutes and seconds are padded to two digits: 125 shows 02:05, and 6000
                    // shows 100:00 since minutes are not capped.
                    ShowText.text = (ChampionshipCtrl.Challenge1CD / 60).ToString("00") + ":" + (ChampionshipCtrl.Challenge1CD % 60).ToString("00");
                }
                break;
            case ChampionshipCtrl.PlayerData.Challenge2CD:
                if (ChampionshipCtrl.Challenge2CD == 0)
                {
                    CancelInvoke("SecondRepeat");
                    
                    if (ChampionshipCtrl.BattleID == 2) SceneManager.instance.CloseScene(SceneManager.SceneName.BattleCDTip);
                    ShowText.text = "挑战"; ShowText.GetComponent<LanguageCtrl>().ReCheck();
                }
                else
                {
                    ShowText.text = (ChampionshipCtrl.Challenge2CD / 60).ToString("00") + ":" + (ChampionshipCtrl.Challenge2CD % 60).ToString("00");
                }
                break;
            case ChampionshipCtrl.PlayerData.Challenge3CD:
                if (ChampionshipCtrl.Challenge3CD == 0)
                {
                    CancelInvoke("SecondRepeat");
                    if (ChampionshipCtrl.BattleID == 3) SceneManager.instance.CloseScene(SceneManager.SceneName.BattleCDTip);
                    ShowText.text = "挑战"; ShowText.GetComponent<LanguageCtrl>().ReCheck();
                }
                else
                {
                    ShowText.text = (ChampionshipCtrl.Challenge3CD / 60).ToString("00") + ":" + (ChampionshipCtrl.Challenge3CD % 60).ToString("00");
                }
                break;
            case ChampionshipCtrl.PlayerData.Challenge4CD:
                if (ChampionshipCtrl.Challenge4CD == 0)
                {
                    CancelInvoke("SecondRepeat");
                    if (ChampionshipCtrl.BattleID == 4) SceneManager.instance.CloseScene(SceneManager.SceneName.BattleCDTip);
                    ShowText.text = "挑战"; ShowText.GetComponent<LanguageCtrl>().ReCheck();
                }
                else
                {
                    ShowText.text = (ChampionshipCtrl.Challenge4CD / 60).ToString("00") + ":" + (ChampionshipCtrl.Challenge4CD % 60).ToString("00");
                }
                break;
            case ChampionshipCtrl.PlayerData.PropNum:
                ShowText.text = ChampionshipCtrl.PropNum.ToString();
                break;
            case ChampionshipCtrl.PlayerData.Gold:
                ShowText.text = ChampionshipCtrl.Gold.ToString();
                break;
            // Types not listed leave the element unchanged.
            default:
                break;
        }
    }

    /// <summary>
    /// Invoked by name through InvokeRepeating, so renaming it means changing the string literals
    /// in OnEnable, OnDisable and Check too.
    /// </summary>
    void SecondRepeat()
    {
        Check(Type);
    }
}
