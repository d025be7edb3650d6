using System.Collections;
using UnityEngine;

/// <summary>
/// Camera shake around the rest position; a shake that starts while another runs is ignored unless
/// it asks to restart.
/// </summary>
public class Chaker1 : MonoBehaviour
{
    Vector3 restPosition;
    float shakeTime;
    float shakePower;
    bool shaking;

    private void Start()
    {
        restPosition = transform.position;
    }

    public void DoShake(float time, float power, bool restart = false)
    {
        if (shaking && !restart)
        {
            return;
        }
        shakeTime = time;
        shakePower = power;
        StopCoroutine("Shake");
        StartCoroutine("Shake");
    }

    IEnumerator Shake()
    {
        shaking = true;
        float t = 0;
        while (t < shakeTime)
        {
            t += Time.deltaTime;
            transform.position = restPosition + new Vector3(Random.Range(-shakePower, shakePower), Random.Range(-shakePower, shakePower), 0);
            yield return null;
        }
        transform.position = restPosition;
        shaking = false;
    }
}
