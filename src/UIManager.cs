/*
 * Holds the double-coin offer and runs UI coroutines in unscaled time, so they keep moving while
 * timeScale is 0. They fade an object in, pulse its scale until a key is set, pop it up from zero
 * scale, and hide the offer after a delay. OnclickDoubleCoin sets the game's multiplier to 2 only
 * when accepted, but schedules the hide in both cases.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    [SerializeField]
    private GameObject doubleCoinOffer;

    /// <summary>
    /// A reference type, so a caller can set key after starting BumpyPermanent and the running loop
    /// sees the change.
    /// </summary>
    public class MyKey
    {
        public bool key;
    }

    private void Awake()
    {
        Instance = this;
    }

    public IEnumerator ObjectEnableAndFadeIn(float delay, float duration, Transform target)
    {
        yield return new WaitForSecondsRealtime(delay);
        target.gameObject.SetActive(true);
        // Alpha follows t / duration each frame; the loop ends just short of duration, so the
        // final SetAlpha(1) makes the fade finish opaque.
        for (float t = 0; t < duration; t += Time.unscaledDeltaTime)
        {
            SetAlpha(target, t / duration);
            yield return null;
        }
        SetAlpha(target, 1);
    }

    private void SetAlpha(Transform target, float alpha)
    {
        // Covers every Graphic on the target and on all of its descendants.
        foreach (Graphic graphic in target.gameObject.GetComponentsInChildren<Graphic>())
        {
            graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, alpha);
        }
    }

    public IEnumerator BumpyPermanent(float delay, float minScale, float maxScale, float period, bool unscaledTime, MyKey stop, Transform target)
    {
        yield return new WaitForSecondsRealtime(delay);
        for (float t = 0; !stop.key; t += unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime)
        {
            // |t / period % 2 − 1| runs 1 → 0 → 1 over two periods; with period 0.5, the scale is
            // minScale at 0 s, maxScale at 0.5 s and minScale again at 1 s.
            target.localScale = Vector3.one * Mathf.Lerp(maxScale, minScale, System.Math.Abs(t / period % 2 - 1));
            yield return null;
        }
        // Resets to scale 1, not to whatever scale the target had before.
        target.localScale = Vector3.one;
    }

    public IEnumerator ObjectPop(float duration, Transform target)
    {
        target.gameObject.SetActive(true);
        for (float t = 0; t < duration; t += Time.unscaledDeltaTime)
        {
            // Scale grows linearly from 0 and is set to exactly 1 once the loop ends.
            target.localScale = Vector3.one * (t / duration);
            yield return null;
        }
        target.localScale = Vector3.one;
    }

    public void OnclickDoubleCoin(bool doubleCoin, float delay)
    {
        if (doubleCoin)
        {
            GameManager.Instance.coinMultiplier = 2;
        }
        StartCoroutine(HideDoubleCoinOffer(delay));
    }

    private IEnumerator HideDoubleCoinOffer(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        doubleCoinOffer.SetActive(false);
    }
}
