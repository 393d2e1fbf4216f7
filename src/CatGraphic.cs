/*
 * One cat is drawn here, either as an egg sprite with an unlock button and a tween, or as one of
 * two Spine skeletons for the on-spot and fishing poses. The choice comes from the Cat's flags and
 * level data. Start subscribes to the Cat's Actions and redraws on level, unlock, fishing and spot
 * changes, while catch and rest switch the fishing animation through SpinePlayInFrame. The graphic
 * also listens to global cat drag events: when a cat starts moving, graphics of non-egg cats at
 * the same level are highlighted, and any assign, swap, merge or finish event clears the
 * highlight.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using TalnoNex;
using TalnoNex.Game;

public class CatGraphic : MonoBehaviour,
    MMEventListener<MMMoveCatEvent>,
    MMEventListener<MMAssignCatToSpotEvent>,
    MMEventListener<MMMergeCatEvent>,
    MMEventListener<MMSwapCatEvent>,
    MMEventListener<MMFinishMoveCatEvent>
{
    public SkeletonAnimation _animationOnSpot;
    public SkeletonAnimation _animationFishing;
    public GameObject unlockButton;
    public GameObject highlight;
    public GameObject waiting;

    public Cat cat;

    private SpriteRenderer eggIcon;
    private MeshRenderer _meshOnSpot;
    private MeshRenderer _meshFishing;
    private DOTweenAnimation _DOTweenAnimation;
    private SpinePlayInFrame spinePlayInFrame;
    private const string DefaultLayer = "Default";
    private const string RailLayer = "Rail";

    /// <summary>
    /// This needs the cat (or a Cat in a parent), both skeletons, a SpriteRenderer, a
    /// DOTweenAnimation and a SpinePlayInFrame on this object. The final ChangeGraphic call sets
    /// the first visible state.
    /// </summary>
    private void Start()
    {
        if (cat == null)
        {
            cat = GetComponentInParent<Cat>();
        }
        cat.OnUpdateLevel += ChangeGraphic;
        cat.OnUnlockCat += ChangeGraphic;
        cat.OnFishing += ChangeGraphic;
        cat.OnSpot += ChangeGraphic;
        cat.OnCatchFish += PlayFishing;
        cat.OnRest += Rest;
        cat.OnCollectGold += CollectGold;
        _meshOnSpot = _animationOnSpot.gameObject.GetComponent<MeshRenderer>();
        _meshFishing = _animationFishing.gameObject.GetComponent<MeshRenderer>();
        _meshOnSpot.sortingOrder = 0;
        _meshFishing.sortingOrder = 0;
        eggIcon = gameObject.GetComponent<SpriteRenderer>();
        _DOTweenAnimation = GetComponent<DOTweenAnimation>();
        spinePlayInFrame = GetComponent<SpinePlayInFrame>();
        spinePlayInFrame.SetPivotTime(cat.GetData().fistTimeConfig);
        ChangeGraphic();
    }

    /// <summary>
    /// Event listeners are registered in OnEnable, which runs before Start, so the meshes may not
    /// be cached yet and are fetched here. The highlight and both cat meshes move to the Rail layer
    /// together, and DisableHighlight returns them to Default.
    /// </summary>
    public void EnableHighlight()
    {
        if (_meshOnSpot == null)
        {
            _meshOnSpot = _animationOnSpot.gameObject.GetComponent<MeshRenderer>();
            _meshFishing = _animationFishing.gameObject.GetComponent<MeshRenderer>();
        }
        highlight.SetActive(true);
        highlight.gameObject.layer = LayerMask.NameToLayer(RailLayer);
        _meshOnSpot.gameObject.layer = LayerMask.NameToLayer(RailLayer);
        _meshFishing.gameObject.layer = LayerMask.NameToLayer(RailLayer);
    }

    public void DisableHighlight()
    {
        // Returns quietly when the meshes were never cached, so calls from OnDisable or from
        // clearing events before any setup do nothing.
        if (_meshOnSpot == null || _meshFishing == null || highlight == null)
        {
            return;
        }
        highlight.SetActive(false);
        highlight.gameObject.layer = LayerMask.NameToLayer(DefaultLayer);
        _meshOnSpot.gameObject.layer = LayerMask.NameToLayer(DefaultLayer);
        _meshFishing.gameObject.layer = LayerMask.NameToLayer(DefaultLayer);
    }

    public void PlayFishing()
    {
        spinePlayInFrame.PlayCatchFish();
    }

    public void Rest()
    {
        spinePlayInFrame.PlayIdleFishing();
    }

    public void CollectGold()
    {
    }

    /// <summary>
    /// Both skeletons are reloaded from the current level's data on every call, so a level change
    /// swaps the art even for the hidden pose. Egg state wins over fishing: an egg shows only the
    /// sprite and unlock button and plays the tween. A hatched cat shows exactly one skeleton and
    /// completes the tween.
    /// </summary>
    public void ChangeGraphic()
    {
        _animationOnSpot.skeletonDataAsset = cat.GetData().OnSpotAnim;
        _animationOnSpot.Initialize(true);
        _animationFishing.skeletonDataAsset = cat.GetData().fishingAnim;
        _animationFishing.Initialize(true);
        if (!cat.isEgg)
        {
            eggIcon.enabled = false;
            if (cat.isFishing)
            {
                _animationFishing.gameObject.SetActive(true);
                _animationOnSpot.gameObject.SetActive(false);
                // SpinePlayInFrame drives only the fishing skeleton, so it is refreshed for the
                // new data and enabled only in the fishing pose.
                spinePlayInFrame.RefreshAnimationData();
                spinePlayInFrame.PlayIdleFishing();
                spinePlayInFrame.enabled = true;
            }
            else
            {
                _animationFishing.gameObject.SetActive(false);
                _animationOnSpot.gameObject.SetActive(true);
                spinePlayInFrame.enabled = false;
            }
            unlockButton.SetActive(false);
            _DOTweenAnimation.DOComplete();
        }
        else
        {
            unlockButton.SetActive(true);
            _animationOnSpot.gameObject.SetActive(false);
            _animationFishing.gameObject.SetActive(false);
            eggIcon.enabled = true;
            eggIcon.sprite = cat.GetData().EggImage;
            _DOTweenAnimation.DOPlay();
        }
    }

    public void OnMMEvent(MMMoveCatEvent eventType)
    {
        if (eventType.cat.isEgg || cat.isEgg)
        {
            return;
        }

        // Only levels are compared, so the moved cat's own graphic also lights up, since its level
        // equals itself.
        if (eventType.cat.GetLevel() == cat.GetLevel())
        {
            EnableHighlight();
        }
    }

    public void OnMMEvent(MMAssignCatToSpotEvent eventType)
    {
        DisableHighlight();
    }

    public void OnMMEvent(MMSwapCatEvent eventType)
    {
        DisableHighlight();
    }

    public void OnMMEvent(MMMergeCatEvent eventType)
    {
        DisableHighlight();
    }

    public void OnMMEvent(MMFinishMoveCatEvent eventType)
    {
        DisableHighlight();
    }

    private void OnEnable()
    {
        // this is how you start listening to events
        EventRegister.MMEventStartListening<MMMoveCatEvent>(this);
        EventRegister.MMEventStartListening<MMSwapCatEvent>(this);
        EventRegister.MMEventStartListening<MMMergeCatEvent>(this);
        EventRegister.MMEventStartListening<MMAssignCatToSpotEvent>(this);
        EventRegister.MMEventStartListening<MMFinishMoveCatEvent>(this);
    }

    //This is how you stop listening to events
    private void OnDisable()
    {
        EventRegister.MMEventStopListening<MMMoveCatEvent>(this);
        EventRegister.MMEventStopListening<MMAssignCatToSpotEvent>(this);
        EventRegister.MMEventStopListening<MMMergeCatEvent>(this);
        EventRegister.MMEventStopListening<MMSwapCatEvent>(this);
        EventRegister.MMEventStopListening<MMFinishMoveCatEvent>(this);
        // Clears any highlight left on when the object is disabled mid-drag, because once
        // listening stops no finish event will arrive.
        DisableHighlight();
    }
}
