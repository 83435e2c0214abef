/*
 * Base for these panel controllers: opening kills running CanvasGroup tweens, zeroes alpha,
 * activates the object and fades it in over 0.2 s. Closing deactivates at once unless a subclass
 * overrides it.
 */
using UnityEngine;
using DG.Tweening;

public class SceneCtrl : MonoBehaviour , ICanvasRaycastFilter {
	[HideInInspector]
	public CanvasGroup cg;

	public bool IsRaycastLocationValid (Vector2 sp, Camera eventCamera){
		// Raycasts pass only at full opacity, so the panel ignores clicks while it fades.
		return CG.alpha == 1;
	}
	public CanvasGroup CG {
		get{
			if (cg == null) {
				cg = GetComponent<CanvasGroup> ();
			}
			return cg;
		}
	}
	public virtual void OpenScene () {
		AudioManager.Play(0);
		CG.DOKill();
		CG.alpha = 0;
		gameObject.SetActive (true);
		// SetUpdate(true) runs the fade on unscaled time, so it still plays when Time.timeScale is
		// 0.
		CG.DOFade (1, 0.2f).SetUpdate (true).SetEase (Ease.Linear);
	}

	public virtual void CloseScene () {
		gameObject.SetActive(false);
	}
}
