/*
 * Quit confirmation: Yes hands off to TJSDK.Instance.QuitGame without closing the panel, and No
 * closes it.
 */
using UnityEngine;

public class QuitCtrl : SceneCtrl {

	public void Yes(){
		TJGA.Event ("yes");
		TJSDK.Instance.QuitGame ();
	}

	public void No(){
		TJGA.Event ("no");
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.Quit);
	}
}
