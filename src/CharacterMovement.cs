/*
 * A character walks along a BGCurve in cycles of resting and walking. The RandomIdle coroutine
 * owns the timing and switches state between Rest, Travel and Idle. Update moves the character
 * only in Travel, so idles and rests pause progress along the curve. During a rest this object is
 * placed at (20, 20) and girlInRoom is shown. Clicking the character outside any UI opens x5Popup.
 */
using System.Collections.Generic;
using BansheeGz.BGSpline.Curve;
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;
using System.Collections;
using TalnoNex;

public class CharacterMovement : MonoBehaviour
{
    public BGCurve BGCurve;
    public Transform characterTranform;
    public CharacterState state;

    public float _travelTime = 30;
    public float _restFirstTime = 30;
    public float _restTime = 30;
    public GameObject x5Popup;
    public GameObject girlInRoom;
    private float tempTime = 0;
    private BGCurveBaseMath curve;
    private SkeletonAnimation renderer;
    private List<RaycastResult> results = new List<RaycastResult>();
    private GoldController goldController;
    private int count = 0;
    // Start is called before the first frame update
    void Start()
    {
        renderer = characterTranform.gameObject.GetComponent<SkeletonAnimation>();
        goldController = FindObjectOfType<GoldController>();
        curve = new BGCurveBaseMath(BGCurve);
        // The character does not start until the first merge.
        if (TutorialManager.Instance.isFinish(TutorialManager.FIRST_MERGE))
        {
            Invoke("Travel", 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (state != CharacterState.Travel)
        {
            return;
        }
        // The ratio is taken before this frame's time is added, so the first frame sits at the
        // curve start. Only Travel frames count: with _travelTime 30, the walk ends after 30 s of
        // walking, however long the idles are.
        var ratio = tempTime / _travelTime;
        tempTime += Time.deltaTime;
        if (ratio >= 1)
        {
            // Travel is deferred, so the StopCoroutine below ends the old RandomIdle and Travel
            // then starts a fresh one. That coroutine holds the Rest state for _restTime before
            // walking again.
            Invoke("Travel", 0);
            StopCoroutine("RandomIdle");
            transform.SetXY(20, 20);
            state = CharacterState.Rest;
            SetGirlState(true);
        }
        else
        {
            var pos = curve.CalcPositionByDistanceRatio(ratio);
            characterTranform.SetXY(pos.x, pos.y);
            // Looks 5% of the curve ahead and flips the skeleton 180° around Y when the path heads
            // toward smaller x.
            var aheadX = curve.CalcPositionByDistanceRatio(ratio + 0.05f).x - characterTranform.position.x;
            if (aheadX < 0)
            {
                renderer.transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                renderer.transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }
    }

    public void Travel()
    {
        tempTime = 0;
        StartCoroutine("RandomIdle");
        renderer.AnimationState.SetAnimation(0, "Walk", true);
    }

    private IEnumerator RandomIdle()
    {
        float randomTimeToIdle = 0;
        float idleTime = 0;
        count++;
        // Only the first rest after start or Reset uses _restFirstTime; later rests use _restTime.
        if (count == 1)
        {
            yield return new WaitForSeconds(_restFirstTime);
        }
        else
        {
            yield return new WaitForSeconds(_restTime);
        }
        SetGirlState(false);
        state = CharacterState.Travel;
        while (true)
        {
            // Each loop walks 5 to 10 s, idles 3 to 5 s, then walks again at 1.5× animation speed.
            // The first walk after a rest keeps whatever timeScale was last set.
            randomTimeToIdle = Random.Range(5f, 10f);
            yield return new WaitForSeconds(randomTimeToIdle);
            state = CharacterState.Idle;
            //animation idle
            renderer.AnimationState.SetAnimation(0, "Idle", true);
            renderer.timeScale = 1;
            idleTime = Random.Range(3f, 5f);
            yield return new WaitForSeconds(idleTime);
            //animation walk
            renderer.AnimationState.SetAnimation(0, "Walk", true);
            state = CharacterState.Travel;
            renderer.timeScale = 1.5f;
        }
    }

    private void OnMouseDown()
    {
        if (!IsPointerOverUIObject())
        {
            x5Popup.SetActive(true);
        }
    }

    /// <summary>
    /// The results list is reused and cleared on each call; a hit on any UI raycast target counts
    /// as being over UI.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        PointerEventData pEvent = new PointerEventData(EventSystem.current);
        pEvent.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        results.Clear();
        EventSystem.current.RaycastAll(pEvent, results);
        return results.Count > 0;
    }

    public void Reset()
    {
        var pos = curve.CalcPositionByDistanceRatio(0);
        characterTranform.SetXY(pos.x, pos.y);
        // RandomIdle waits out the rest, and a count of zero makes it the first rest's length.
        count = 0;
        Invoke("Travel", 0);
        StopCoroutine("RandomIdle");
        transform.SetXY(20, 20);
        state = CharacterState.Rest;
        SetGirlState(true);
    }

    public void SetGirlState(bool isInRoom)
    {
        Debug.Log("girl state : " + isInRoom);
        girlInRoom.SetActive(isInRoom);
    }

    public float GetRestTime()
    {
        return 0;
    }
}
