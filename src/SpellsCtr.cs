/*
 * Holds the freeze and bomb delay ranges and runs the freeze: isFreezing stays true for freezeTime
 * seconds after the latest Freeze.
 */
using System.Collections;
using UnityEngine;

public class SpellsCtr : MonoBehaviour
{
    public MinMaxSlider freezeDelay;
    public MinMaxSlider bombDelay;

    public bool isFreezing;
    public float freezeTime;

    public static SpellsCtr instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A new freeze restarts the time.
    /// </summary>
    public void Freeze()
    {
        // Stopping the running coroutine first keeps an earlier freeze from clearing the flag
        // early. For example, with freezeTime 5, freezes at 0 s and 3 s keep everything frozen
        // until 8 s.
        StopCoroutine("Freezing");
        StartCoroutine("Freezing");
    }

    private IEnumerator Freezing()
    {
        isFreezing = true;
        yield return new WaitForSeconds(freezeTime);
        isFreezing = false;
    }
}
