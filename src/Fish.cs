/*
 * Swims a fish endlessly along a BGCurve, with its own loop time and starting point, turning it to
 * face along the path.
 */
using System;
using BansheeGz.BGSpline.Curve;
using UnityEngine;
using Spine;
using Spine.Unity;

public class Fish : MonoBehaviour
{
    public BGCurve BGCurve;
    private BGCurveBaseMath curve;
    void Start()
    {
        curve = new BGCurveBaseMath(BGCurve);
        // The integer overload excludes its upper bound, so a loop lasts 25 to 59 seconds; the
        // start offset is 15% to 80% of that.
        _timeRoll = UnityEngine.Random.Range(25,60);
        tempTime = UnityEngine.Random.Range(0.15f * _timeRoll,0.8f * _timeRoll);
    }

    public float _timeRoll = 0.5f;
    float tempTime;

    void Update()
    {
        float ratio = tempTime / _timeRoll;
        tempTime += Time.deltaTime;
        if(ratio >= 1) 
        {
            // Reaching the end wraps back to the start and skips moving on that frame.
            ratio = 0;
            tempTime = 0;
            return;
        }
        //object walk 
        var posOnCurve = curve.CalcPositionByDistanceRatio(ratio); // dot position
        transform.SetXY(posOnCurve.x, posOnCurve.y);

        var normalOnNextPoint = curve.CalcPositionByDistanceRatio(ratio + 0.1f) - transform.position;
        normalOnNextPoint.Normalize();
        var angle = Mathf.Atan2(normalOnNextPoint.y, normalOnNextPoint.x) * Mathf.Rad2Deg;
        // The heading points toward the spot a tenth of the curve ahead, and subtracting 90
        // degrees turns the sprite's up axis onto that heading.
        transform.rotation = Quaternion.Euler(0, 0, angle - 90);
    }
}
