/*
 * Generic confirm dialog: callers store callbacks with the static Set before opening it, and Yes
 * or No runs the matching one and closes the MakeSure scene.
 */
using UnityEngine;
using System;

public class MakeSureCtrl : SceneCtrl {
	public static Action Sure, Cancel;

	public static void Set(Action _sure = null, Action _cancel = null){
		Sure = _sure;
		Cancel = _cancel;
	}

	public void Yes(){
		if (Sure != null)
			Sure ();
		// Only Sure is cleared here; Cancel keeps its value until No runs or Set is called again.
		Sure = null;
		AudioManager.Play (6);
		SceneManager.instance.CloseScene (SceneManager.SceneName.MakeSure);
	}

	public void No(){
		if(Cancel != null)
			Cancel();
		Cancel = null;
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.MakeSure);
	}
}
