/*
 * Blends two values by a weight and takes a truncated remainder.
 */
using UnityEngine;

public class MathHelper
{
    public static float mix(float a, float b, float delta)
    {
        // A delta of 1 gives a, and 0 gives b.
        return a * delta + b * (1.0f - delta);
    }
    public static Vector3 mix(Vector3 a, Vector3 b, float delta)
    {
        return a * delta + b * (1.0f - delta);
    }
    public static float mod(float a, float b)
    {
        // The cast truncates toward zero, so the sign follows a: mod(-7, 3) = -1.
        int div = (int)(a / b);
        return a - (div * b);
    }
}
