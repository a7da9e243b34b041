using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notice for a difficulty that cannot be opened: 0 hard locked, 1 god locked, 2 hell, 3 other.
/// </summary>
public class NotiModeControl : MonoBehaviour
{
    public Text txt;
    static readonly string[] texts =
    {
        "Finish Normal mode to unlock Hard mode!",
        "Finish Hard mode to unlock God mode!",
        "Hell mode is coming soon!",
        "Coming soon!"
    };

    public void Init(int index)
    {
        gameObject.SetActive(true);
        txt.text = texts[index];
    }

    public void Deactive()
    {
        AudioControl.Instance.OnButton(0);
        gameObject.SetActive(false);
    }
}
