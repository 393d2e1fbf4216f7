/*
 * Plays named Animator states when a popup opens and closes.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public class PopupAnimation : MonoBehaviour
{
	public string EnableAnimation;

	public string DisableAniamtion;

	private Animator _animator;

	private void OnEnable()
	{
		if (_animator == null)
		{
			_animator = GetComponent<Animator>();
		}
		// A zero-length cross-fade jumps straight to the opening state each time the object is
		// enabled.
		_animator.CrossFade(EnableAnimation, 0f);
	}

	public void AnimationDisable()
	{
		_animator.CrossFade(DisableAniamtion, 0f);
	}

	private void DisableObject()
	{
		base.gameObject.SetActive(value: false);
	}
}
