// Replacement for BansheeGz BGCurve (BansheeGz.BGSpline.Curve): a curve through its points, joined
// by straight lines, and the position at a ratio of its length.
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGSpline.Curve
{
    public class BGCurve : MonoBehaviour
    {
        // Points relative to the curve's transform.
        public List<Vector3> points = new List<Vector3>();
    }

    public class BGCurveBaseMath
    {
        private readonly BGCurve curve;

        public BGCurveBaseMath(BGCurve curve)
        {
            this.curve = curve;
        }

        public Vector3 CalcPositionByDistanceRatio(float distanceRatio)
        {
            var points = curve.points;
            Vector3 origin = curve.transform.position;
            if (points.Count == 0)
            {
                return origin;
            }
            float total = 0;
            for (int i = 1; i < points.Count; i++)
            {
                total += Vector3.Distance(points[i - 1], points[i]);
            }
            float distance = Mathf.Clamp01(distanceRatio) * total;
            for (int i = 1; i < points.Count; i++)
            {
                float length = Vector3.Distance(points[i - 1], points[i]);
                if (distance <= length && length > 0)
                {
                    return origin + Vector3.Lerp(points[i - 1], points[i], distance / length);
                }
                distance -= length;
            }
            return origin + points[points.Count - 1];
        }
    }
}
