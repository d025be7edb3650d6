/*
 * Shake passes this object's duration and power to the Chaker1 on the same object.
 */
using UnityEngine;

public class CamShaker : MonoBehaviour
{
    public float duration;
    public float power;

    public static CamShaker instance;

    private void Awake()
    {
        instance = this;
    }

    public void Shake()
    {
        GetComponent<Chaker1>().DoShake(duration, power);
    }
}
