/*
 * Gold shop: each Buy method calls TJSDK.Instance.PayAndroid with a fixed id and amount string.
 * Only when the callback reports success does it send an event, add that amount to
 * ChampionshipCtrl.Gold and open the Tip scene with a message. BuyGold500 passes "800" and adds
 * 800, and BuyGold1000 passes "1800" and adds 1800.
 */
using UnityEngine;

public class GoldShopCtrl : SceneCtrl {

	public void Close(){
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.GoldShop);
	}

	public void BuyGold250(){
		// On a failed payment the callback does nothing and the shop stays open.
		TJSDK.Instance.PayAndroid("1", "金币购买", "250", (bool success)=>{
			if (success){
				TJGA.Event("gold_250");
				ChampionshipCtrl.Gold += 250;
				SceneManager.instance.OpenScene(SceneManager.SceneName.Tip);
				TipCtrl.instance.Set("恭喜获得250金币");
			}
		});
	}

	public void BuyGold500(){
		TJSDK.Instance.PayAndroid("3", "金币购买", "800", (bool success)=>{
			if (success){
				TJGA.Event("gold_500");
				ChampionshipCtrl.Gold += 800;
				SceneManager.instance.OpenScene(SceneManager.SceneName.Tip);
				TipCtrl.instance.Set("恭喜获得800金币");
			}
		});
	}

	public void BuyGold1000(){
		TJSDK.Instance.PayAndroid("6", "金币购买", "1800", (bool success)=>{
			if (success){
				TJGA.Event("gold_1000");
				ChampionshipCtrl.Gold += 1800;
				SceneManager.instance.OpenScene(SceneManager.SceneName.Tip);
				TipCtrl.instance.Set("恭喜获得1800金币");
			}
		});
	}
}
