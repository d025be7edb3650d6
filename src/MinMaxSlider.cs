/*
 * Holds a float range and draws random values from it, either uniformly or by passing a uniform
 * sample through a curve before interpolating.
 */
using UnityEngine;

[System.Serializable]
public class MinMaxSlider
{
    public float minVal;
    public float maxVal;

    public float getRandomValueFromCurve(AnimationCurve curve)
    {
        return Mathf.Lerp(minVal, maxVal, curve.Evaluate(Random.value));
    }

    public float getRandomValue()
    {
        return Random.Range(minVal, maxVal);
    }

}
