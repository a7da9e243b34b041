using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Background of the level map: the picture of the world shown, faded in when asked.
/// </summary>
public class bgUiSlmapControl : MonoBehaviour
{
    public Image img;
    public Sprite[] spr;
    public float timeFade = 0.3f;

    public void Change(int world, bool playAnim = false)
    {
        StopCoroutine("FadeIn");
        img.sprite = spr[world];
        img.color = Color.white;
        if (playAnim)
            StartCoroutine("FadeIn");
    }
    IEnumerator FadeIn()
    {
        for (float t = 0; t < timeFade; t += Time.unscaledDeltaTime)
        {
            img.color = new Color(1f, 1f, 1f, t / timeFade);
            yield return null;
        }
        img.color = Color.white;
    }
}
