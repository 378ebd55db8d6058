/*
 * Static helpers that return the signed angle in degrees from v1 to v2 in the XY plane, snapping
 * magnitudes at or below 0.001 to zero.
 */
using UnityEngine;

[System.Serializable]
public class GameUtility : MonoBehaviour {
  public static float		ComputeOrientedAngleSlow1(Vector3 vecN1, Vector3 vecN2) {
    // Difference of the two polar angles, not wrapped: v1 at 170° and v2 at -170° give -340.
    float angle = (Mathf.Rad2Deg) * (Mathf.Atan2(vecN2.y, vecN2.x) - Mathf.Atan2(vecN1.y, vecN1.x));
    return (Mathf.Abs(angle) > 0.001f)? angle: 0;
  }

  public static float		ComputeOrientedAngleSlow2(Vector3 v1, Vector3 v2) {
    float angle = Vector3.Angle(v1, v2);
    return (Mathf.Abs(angle) > 0.001f)? ((Vector3.Cross(v1, v2).z >= 0)? angle: -angle): 0;
  }

  public static float		ComputeOrientedAngleFast(Vector3 v1, Vector3 v2) {
    // Acos of the dot product is the angle only when both vectors have unit length.
    float angle = (Mathf.Rad2Deg) * Mathf.Acos(Vector3.Dot(v1, v2));
    return (Mathf.Abs(angle) > 0.001f)? ((Vector3.Cross(v1, v2).z >= 0)? angle: -angle): 0;
  }
}
