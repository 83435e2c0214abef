/*
 * Binds one settings toggle to the SetCtrl flag chosen by DataType. On enable, Check mirrors that
 * flag onto the Tick object, and Click changes the flag and then calls Check again. Most flags
 * flip at once. ThreeCard, VegasMode and VegasTotal go through MakeSureCtrl instead: its confirm
 * callback flips the flag, closes the Set scene and redeals with the current GameTypeID. All state
 * lives in SetCtrl's static members, so several toggles on screen read and write the same values.
 */
using DG.Tweening;
using UnityEngine;
using SData = SetCtrl.SetData;

public class SetData : MonoBehaviour
{
    /// <summary>
    /// Selects which SetCtrl setting this component shows and changes; every switch in the class
    /// branches on it.
    /// </summary>
    public SData DataType;
    public GameObject Tick;
    public GameObject Hide;

    private void OnEnable()
    {
        Check();
    }
    
    private void Check()
    {
        switch (DataType)
        {
            case SetCtrl.SetData.NoAdv:
                Show(SetCtrl.NoAdv);
                break;
            case SetCtrl.SetData.ThreeCard:
                Show(SetCtrl.ThreeCard);
                break;
            case SetCtrl.SetData.VegasMode:
                Show(SetCtrl.VegasMode);
                // Hide follows VegasMode directly, so it is active while Vegas mode is on and
                // inactive otherwise.
                Hide.SetActive(SetCtrl.VegasMode);
                break;
            case SetCtrl.SetData.VegasTotal:
                Show(SetCtrl.VegasTotal);
                break;
            case SetCtrl.SetData.TimeMode:
                Show(SetCtrl.TimeMode);
                break;
            case SetCtrl.SetData.LeftHand:
                Show(SetCtrl.LeftHand);
                break;
            case SetCtrl.SetData.Music:
                Show(SetCtrl.Music);
                break;
            case SetCtrl.SetData.LanaguageID:
                Show(SetCtrl.LanaguageID);
                break;
            case SetCtrl.SetData.ShowTip:
                Show(SetCtrl.ShowTip);
                break;
            case SetCtrl.SetData.Push:
                Show(SetCtrl.Push);
                break;
        }        
    }

    /// <summary>
    /// Tick is active exactly when the flag is true.
    /// </summary>
    private void Show(bool _switch)
    {
        Tick.SetActive(_switch);
    }
    private void Show(int _id)
    {
    }

    public void Click()
    {
        switch (DataType)
        {
            case SetCtrl.SetData.NoAdv:
                TJGA.Event("button_no_ads");
                SetCtrl.NoAdv = !SetCtrl.NoAdv;
                break;
            case SetCtrl.SetData.ThreeCard:
                TJGA.Event("button_three_cards");
                // Registers the confirm and cancel callbacks first, then opens the MakeSure scene.
                // The flag only flips, and the deal only restarts, if the player confirms.
                MakeSureCtrl.Set(()=> 
                {
                    TJGA.Event("NEW_game");
                    SetCtrl.ThreeCard = !SetCtrl.ThreeCard;
                    SceneManager.instance.CloseScene(SceneManager.SceneName.Set);
                    GameCtrl.Bo_EasyGroup = true;
                    GameCtrl.instance.DealCards(GameCtrl.GameTypeID);
                },()=> 
                {
                    TJGA.Event("Continue_this_Council");
                });
                SceneManager.instance.OpenScene(SceneManager.SceneName.MakeSure);
                break;
            case SetCtrl.SetData.VegasMode:
                TJGA.Event("button_vagas");
                MakeSureCtrl.Set(() =>
                {
                    TJGA.Event("vagas_NEW_game");
                    SetCtrl.VegasMode = !SetCtrl.VegasMode;
                    SceneManager.instance.CloseScene(SceneManager.SceneName.Set);
                    GameCtrl.Bo_EasyGroup = true;
                    GameCtrl.instance.DealCards(GameCtrl.GameTypeID);
                }, () =>
                {
                    TJGA.Event("vagas_Continue_this_Council");
                });
                SceneManager.instance.OpenScene(SceneManager.SceneName.MakeSure);
                break;
            case SetCtrl.SetData.VegasTotal:
                // Accumulative Vegas scoring can only be changed while Vegas mode is on; otherwise
                // the click does nothing but the final Check. No cancel callback is passed here.
                if (SetCtrl.VegasMode)
                {
                    TJGA.Event("button_vagas_Accumulative");
                    MakeSureCtrl.Set(() =>
                    {
                        SetCtrl.VegasTotal = !SetCtrl.VegasTotal;
                        SceneManager.instance.CloseScene(SceneManager.SceneName.Set);
                        GameCtrl.Bo_EasyGroup = true;
                        GameCtrl.instance.DealCards(GameCtrl.GameTypeID);
                    }, null);
                    SceneManager.instance.OpenScene(SceneManager.SceneName.MakeSure);
                }                
                break;
            case SetCtrl.SetData.TimeMode:
                TJGA.Event("button_time");
                SetCtrl.TimeMode = !SetCtrl.TimeMode;
                break;
            case SetCtrl.SetData.LeftHand:
                TJGA.Event("button_left_hand");
                SetCtrl.LeftHand = !SetCtrl.LeftHand;
                break;
            case SetCtrl.SetData.Music:
                TJGA.Event("button_music");
                SetCtrl.Music = !SetCtrl.Music;
                break;
            case SetCtrl.SetData.LanaguageID:
                print(SetCtrl.LanaguageID);
                break;
            case SetCtrl.SetData.ShowTip:
                TJGA.Event("button_auto_prompt");
                SetCtrl.ShowTip = !SetCtrl.ShowTip;
                break;
            case SetCtrl.SetData.Push:
                SetCtrl.Push = !SetCtrl.Push;
                break;
        }
        // Refreshes the tick after the change. For the three confirm-gated settings the flag has
        // not flipped yet at this point, so the tick keeps showing the old value until the next
        // OnEnable.
        Check();
    }
}
