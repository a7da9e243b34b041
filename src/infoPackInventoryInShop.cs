/*
 * Shows a popup with the given text through Init and hides it through des.
 */
using UnityEngine;
using UnityEngine.UI;

public class infoPackInventoryInShop : MonoBehaviour
{
    public Text t;
    public void Init(string text)
    {
        this.gameObject.SetActive(true);
        t.text = text;
    }
    public void des()
    {
        this.gameObject.SetActive(false);
    }
}
