/*
 * Low-gold prompt that either closes, or closes and opens the gold shop 0.1 s later.
 */
using UnityEngine;

public class GoldTipCtrl : SceneCtrl {

	public void Close(){
		SceneManager.instance.CloseScene(SceneManager.SceneName.GoldTip);
	}

	public void ToShop(){
		SceneManager.instance.CloseScene(SceneManager.SceneName.GoldTip);
		// The delay runs as a coroutine on GameManager.instance, so it does not depend on this
		// panel staying active once closed.
		GameManager.instance.StartCoroutine (MyFunction.DelayDo (()=>{
			SceneManager.instance.OpenScene(SceneManager.SceneName.GoldShop);
        }, 0.1f));
	}
}
