using UnityEngine;

/// <summary>
/// Persists across scene loads and plays the music and the sound effects, each at the volume the
/// settings saved in "volumnMusic" and "volumnFX" (0 to 1).
/// </summary>
public class AudioControl : MonoBehaviour
{
    public static AudioControl Instance;
    public AudioSource music;
    public AudioSource fx;
    public AudioClip[] musicClips;
    /// <summary>0 click, 1 upgrade or buy.</summary>
    public AudioClip[] buttonClips;
    public AudioClip[] fxClips;
    public AudioClip[] playerAttackClips;
    public AudioClip jumpClip, dashClip, playerHitClip, enemyHitClip;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
        // The settings sliders read both keys with no default, so a first start saves full volume.
        if (!PlayerPrefs.HasKey("volumnMusic"))
            PlayerPrefs.SetFloat("volumnMusic", 1f);
        if (!PlayerPrefs.HasKey("volumnFX"))
            PlayerPrefs.SetFloat("volumnFX", 1f);
        music.volume = PlayerPrefs.GetFloat("volumnMusic");
        fx.volume = PlayerPrefs.GetFloat("volumnFX");
    }
    public void OpenMusic(int index)
    {
        music.clip = musicClips[index];
        music.Play();
    }
    public void ChangeVolumnMusic(float value)
    {
        music.volume = value;
        PlayerPrefs.SetFloat("volumnMusic", value);
    }
    public void ChangeVolumnFX(float value)
    {
        fx.volume = value;
        PlayerPrefs.SetFloat("volumnFX", value);
    }
    public void OnButton(int index)
    {
        fx.PlayOneShot(buttonClips[index]);
    }
    public void OnFxSound(int index)
    {
        fx.PlayOneShot(fxClips[index]);
    }
    public void OpenPlayerAttack(int index)
    {
        fx.PlayOneShot(playerAttackClips[index]);
    }
    public void OnJump()
    {
        fx.PlayOneShot(jumpClip);
    }
    public void OnDash()
    {
        fx.PlayOneShot(dashClip);
    }
    public void OnPlayerHit()
    {
        fx.PlayOneShot(playerHitClip);
    }
    public void OpenEnemyHit()
    {
        fx.PlayOneShot(enemyHitClip);
    }
}
