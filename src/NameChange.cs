using UnityEngine;

/// <summary>
/// The name-change popup, the Resources prefab "NameChange" that the profile opens when the player
/// holds 30 gems. The name field hands its text to Ok, which refuses an empty name, else spends the
/// 30 gems, saves "name" and shows it on the profile and the home strip; Close leaves without a change.
/// </summary>
public class NameChange : MonoBehaviour
{
    public void Ok(string newName)
    {
        if (string.IsNullOrWhiteSpace(newName))
            return;
        MenuControl.Instance.Gem -= 30;
        PlayerPrefs.SetString("name", newName);
        MenuControl.Instance.profil.NAME.text = newName;
        MenuControl.Instance.infogroud.change();
        Destroy(gameObject);
    }

    public void Close()
    {
        AudioControl.Instance.OnButton(0);
        Destroy(gameObject);
    }
}
