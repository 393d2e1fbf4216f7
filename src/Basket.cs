/*
 * Shows a fishing spot's gold as a basket sprite and lets the player collect it by tapping.
 * FishingSpotEconomy pushes each new gold amount through OnCoinChange, which is subscribed only
 * while the basket is enabled. Every update plays a fish jumping along a BGCurve and picks a fill
 * sprite. A tap asks the economy to pay out and then raises collectGold.
 */
using System.Collections;
using System.Collections.Generic;
using BansheeGz.BGSpline.Curve;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Basket : MonoBehaviour
{
    /// <summary>
    /// Indexed 0 to 4 from emptiest to full, so the list needs at least five sprites.
    /// </summary>
    public List<Sprite> basketImagesLevel;
    public FishingSpotEconomy fishingSpotEconomy;
    public System.Action collectGold;
    public GameObject fullEffect;
    public BGCurve BGCurve;
    private BGCurveBaseMath curve;
    public SkeletonAnimation waterEffect;

    private SpriteRenderer _renderer;
    /// <summary>
    /// Blocks repeat collections until the punch-scale tween started by a tap completes.
    /// </summary>
    private bool collectAble = true;

    void Start()
    {
        _renderer = GetComponent<SpriteRenderer>();
        curve = new BGCurveBaseMath(BGCurve);
        spot = gameObject.GetComponentInParent<Spot>();
    }
    private void OnGoldChange(double newGold)
    {
        StartCoroutine(FishJumpup());
        // At or above capacity the fifth sprite and the full effect show, and the position punch
        // is skipped.
        if (newGold >= fishingSpotEconomy.GetMaxGold())
        {
            _renderer.sprite = basketImagesLevel[4];
            fullEffect.SetActive(true);
        }
        else
        {
            fullEffect.SetActive(false);
            _renderer.color = Color.white;
            // The checks run in sequence and the last one that matches wins. A ratio of 0.6 picks
            // index 3, then index 2, and stops there; a ratio of 0.2 ends at index 0.
            if ((float)newGold/(float)fishingSpotEconomy.GetMaxGold() < 1)
            {
                _renderer.sprite = basketImagesLevel[3];
            }

            if ((float)newGold/(float)fishingSpotEconomy.GetMaxGold() <= 0.75f)
            {
                _renderer.sprite = basketImagesLevel[2];
            }

            if ((float)newGold/(float)fishingSpotEconomy.GetMaxGold() <= 0.5f)
            {
                _renderer.sprite = basketImagesLevel[1];
            }

            if ((float) newGold/(float)fishingSpotEconomy.GetMaxGold()  <= 0.25f)
            {
                _renderer.sprite = basketImagesLevel[0];
            }
            transform.DOPunchPosition(new Vector3(0, 0.1f, 0), 0.5f, 6, 0.7f);
        }
    }
    public GameObject fish;
    Spot spot;
    public System.Collections.IEnumerator FishJumpup()
    {
        var wait = new WaitForEndOfFrame();
        float ratio = 0;
        float tempTime = 0;
        // The fish starts at the curve's start. The ratio is taken before time advances, so the
        // first moving frame also sits at 0 and the last stays below 1.
        fish.transform.position = curve.CalcPositionByDistanceRatio(0);
        fish.gameObject.SetActive(true);
        waterEffect.gameObject.SetActive(true);
        waterEffect.AnimationState.SetAnimation(0,"animation",false);
        yield return wait;
        while(tempTime < _timeRoll)
        {
            ratio = tempTime / _timeRoll;
            tempTime += Time.deltaTime;
            //object walk 
            fish.transform.position = curve.CalcPositionByDistanceRatio(ratio); // dot position
            fish.transform.SetZ(0);
            yield return wait;
        }
        fish.gameObject.SetActive(false);
    }
    public float _timeRoll = 1f;

    public void Reset()
    {
        // OnEnable runs before Start, so the first Reset, called from OnEnable, finds no renderer
        // yet and does nothing.
        if (_renderer == null)
        {
            return;
        }
        _renderer.color = Color.white;
        _renderer.sprite = basketImagesLevel[0];
        fullEffect.SetActive(false);
    }

    public void ShowCollectCoinEffect()
    {
    }

    private void OnMouseUp()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
        // DOKill drops the previous punch without completing it, so the newest punch's completion
        // is what sets collectAble back to true. The punch plays even when the tap collects
        // nothing.
        transform.DOPunchScale(new Vector3(0.3f, 0.3f, 1), 0.35f, 5).OnComplete(()=>collectAble = true);
        if (!collectAble)
        {
            return;
        }
        if (fishingSpotEconomy.GetGold() <= 0)
        {
            return;
        }
        collectAble = false;
        fishingSpotEconomy.CollectGoldInSpot();
        fullEffect.SetActive(false);
        collectGold?.Invoke();
    }

    private void OnEnable()
    {
        fishingSpotEconomy.OnCoinChange += OnGoldChange;
        Reset();
    }

    private void OnDisable()
    {
        fishingSpotEconomy.OnCoinChange -= OnGoldChange;
    }
}
