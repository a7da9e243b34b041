using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spin wheel. The winner is drawn when the spin starts; the wheel turns for timeSpin seconds, slowing down, and
/// stops with listItem[i] under the pointer (the item i sits i * 360 / n degrees clockwise from
/// the top), then that item grants its prize.
/// </summary>
public class SpinControl : MonoBehaviour
{
    public Sprite[] Itemspr;
    public itemSpin[] listItem;
    public Transform wheel;
    public Button spinBt;
    public float timeSpin = 3;
    bool isSpin;
    int win;

    public void Init()
    {
        gameObject.SetActive(true);
        spinBt.interactable = !isSpin;
    }

    public void Spin()
    {
        if (isSpin) return;
        AudioControl.Instance.OnButton(0);
        spinBt.interactable = false;
        isSpin = true;
        win = UnityEngine.Random.Range(0, listItem.Length);
        StartCoroutine(Spinning());
    }

    IEnumerator Spinning()
    {
        // Five full turns plus the winner's angle, easing out.
        float end = 360 * 5 + win * 360f / listItem.Length;
        for (float t = 0; t < timeSpin; t += Time.deltaTime)
        {
            float k = 1 - t / timeSpin;
            wheel.localEulerAngles = new Vector3(0, 0, end * (1 - k * k * k));
            yield return null;
        }
        EndSpin();
    }

    void EndSpin()
    {
        wheel.localEulerAngles = new Vector3(0, 0, win * 360f / listItem.Length);
        isSpin = false;
        spinBt.interactable = true;
        listItem[win].HitMe();
    }

    /// <summary>
    /// Closing during a spin stops the wheel on the winner and grants it at once.
    /// </summary>
    public void close()
    {
        if (isSpin)
        {
            StopAllCoroutines();
            EndSpin();
        }
        gameObject.SetActive(false);
    }
}
