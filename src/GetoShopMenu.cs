using UnityEngine;

/// <summary>
/// Go-to-shop popup; its shop buttons call MenuControl.OpenShop, Close hides it.
/// </summary>
public class GetoShopMenu : MonoBehaviour
{
    public void Close()
    {
        AudioControl.Instance.OnButton(0);
        gameObject.SetActive(false);
    }
}
