/*
 * Extension helpers that return changed copies of Vector3, Vector2 and Color values, plus a
 * percentage chance roll. The vectors and colours are structs passed by value, so callers must
 * assign the result, as in pos = pos.SetX(0). Calling v.SetX(0) on its own changes nothing.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public static class Extentions
{
    /// <summary>
    /// Adds the same value to every axis: (1,2,3).AddFloat(0.5f) gives (1.5,2.5,3.5).
    /// </summary>
    public static Vector3 AddFloat(this Vector3 vector, float floatValue)
    {
        vector.x += floatValue;
        vector.y += floatValue;
        vector.z += floatValue;
        return vector;
    }

    /// <summary>
    /// The AddTo, Mult and Set helpers each change one axis and keep the others as they are.
    /// </summary>
    public static Vector3 AddToX(this Vector3 vector, float value)
    {
        vector.x += value;
        return vector;
    }

    public static Vector3 AddToY(this Vector3 vector, float value)
    {
        vector.y += value;
        return vector;
    }

    public static Vector3 AddToZ(this Vector3 vector, float value)
    {
        vector.z += value;
        return vector;
    }

    public static Vector3 MultX(this Vector3 vector, float value)
    {
        vector.x *= value;
        return vector;
    }

    public static Vector3 MultY(this Vector3 vector, float value)
    {
        vector.y *= value;
        return vector;
    }

    public static Vector3 MultZ(this Vector3 vector, float value)
    {
        vector.z *= value;
        return vector;
    }

    public static Vector3 SetX(this Vector3 vector, float value)
    {
        vector.x = value;
        return vector;
    }

    public static Vector3 SetY(this Vector3 vector, float value)
    {
        vector.y = value;
        return vector;
    }

    public static Vector3 SetZ(this Vector3 vector, float value)
    {
        vector.z = value;
        return vector;
    }

    /// <summary>
    /// Replaces all three axes with one value, where AddFloat offsets them instead.
    /// </summary>
    public static Vector3 SetValue(this Vector3 vector, float value)
    {
        vector.x = value;
        vector.y = value;
        vector.z = value;
        return vector;
    }

    /// <summary>
    /// Scales every axis by the same factor, which gives the same result as vector * value.
    /// </summary>
    public static Vector3 MultiplyAt(this Vector3 vector, float value)
    {
        vector.x *= value;
        vector.y *= value;
        vector.z *= value;
        return vector;
    }


    //Vector2 extensions

    public static Vector2 AddFloat(this Vector2 vector, float floatValue)
    {
        vector.x += floatValue;
        vector.y += floatValue;
        return vector;
    }

    public static Vector2 AddToX(this Vector2 vector, float value)
    {
        vector.x += value;
        return vector;
    }

    public static Vector2 AddToY(this Vector2 vector, float value)
    {
        vector.y += value;
        return vector;
    }

    public static Vector2 MultX(this Vector2 vector, float value)
    {
        vector.x *= value;
        return vector;
    }

    public static Vector2 MultY(this Vector2 vector, float value)
    {
        vector.y *= value;
        return vector;
    }

    public static Vector2 SetX(this Vector2 vector, float value)
    {
        vector.x = value;
        return vector;
    }

    public static Vector2 SetY(this Vector2 vector, float value)
    {
        vector.y = value;
        return vector;
    }

    //Color extensions

    public static Color SetAlpha(this Color color, byte aValue)
    {
        // aValue runs from 0 to 255 and the float channel from 0 to 1, so 255 gives opaque.
        color.a = aValue / 255f;
        return color;
    }

    /// <summary>
    /// Returns true about persentsOfTrue percent of the time. With 25 it is true about one call in
    /// four. A value of 0 or below is never true, and a value above 100 is always true.
    /// </summary>
    public static bool RandomByPersents(float persentsOfTrue)
    {
        if (Random.Range(0f, 100f) < persentsOfTrue)
            return true;
        return false;
    }
}
