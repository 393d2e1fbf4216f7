using UnityEngine;

/// <summary>
/// Sets some coordinates of a transform's world position and keeps the others.
/// </summary>
public static class TransformExtension
{
    public static void SetXY(this Transform transform, float x, float y)
    {
        transform.position = new Vector3(x, y, transform.position.z);
    }

    public static void SetX(this Transform transform, float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    public static void SetZ(this Transform transform, float z)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, z);
    }
}

public enum CharacterState
{
    Travel,
    Idle,
    Rest
}
