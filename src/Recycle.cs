/*
 * Scales this object up on a move-cat event and snaps it back when a cat is assigned to a spot or
 * finishes moving. It listens only between OnEnable and OnDisable. DestroyCat returns a cat under
 * the pool's transform, deactivates it and spawns the recycle effect here.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Recycle : MonoBehaviour, 
MMEventListener<MMMoveCatEvent>,
MMEventListener<MMAssignCatToSpotEvent>,
MMEventListener<MMFinishMoveCatEvent>
{
	private IEnumerator Start()
    {
		yield return new WaitForSeconds(1f);
	}
	
	void OnEnable ()
	{
		EventRegister.MMEventStartListening<MMMoveCatEvent>(this);
		EventRegister.MMEventStartListening<MMAssignCatToSpotEvent>(this);
		EventRegister.MMEventStartListening<MMFinishMoveCatEvent>(this);
	}

	public void OnMMEvent(MMMoveCatEvent eventType)
	{
		// Tweens the scale to 1.5 over half a second.
		transform.DOScale(new Vector2(1.5f, 1.5f), 0.5f);
	}

	public void OnMMEvent(MMAssignCatToSpotEvent eventType)
	{
		// The running tween is killed first, otherwise it would keep writing the scale after the
		// reset to 1.
		transform.DOKill();
		transform.localScale = new Vector2(1, 1);
	}

	public void OnMMEvent(MMFinishMoveCatEvent eventType)
	{
		transform.DOKill();
		transform.localScale = new Vector2(1, 1);
	}
	
	void OnDisable ()
	{
		EventRegister.MMEventStopListening<MMMoveCatEvent>(this);
		EventRegister.MMEventStopListening<MMFinishMoveCatEvent>(this);
		EventRegister.MMEventStopListening<MMAssignCatToSpotEvent>(this);
	}

	public void DestroyCat(Cat _cat)
	{
		// The cat is reparented under the pool before it is deactivated, so it can be reused
		// instead of destroyed.
		_cat.transform.SetParent(PoolingSystem.Instance.transform);
		_cat.gameObject.SetActive(false);

		GameObject effect = Instantiate(recycleEffect);
		effect.transform.SetXY(transform.position.x, transform.position.y);
	}

	public GameObject recycleEffect;

    Animator _animator;
}
