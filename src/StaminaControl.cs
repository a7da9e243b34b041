/*
 * Keeps a stamina pool that regains 1 point per minute up to 150 and persists it in PlayerPrefs,
 * with the UTC time of the last tick under "TimeStamina". Awake and resume from pause add one
 * point per whole minute elapsed since that time and align the next tick. Update ticks on unscaled
 * time, and changeStamina and CheckStamina spend and test the pool.
 */
using UnityEngine;

public class StaminaControl : MonoBehaviour
{
    public static StaminaControl Instance;

    public float CurrentTime;
    private float NextTime;

    public int Stamina;

    private void Awake()
    {
        Instance = this;
        if (PlayerPrefs.HasKey("TimeStamina"))
        {
            Stamina = (int)PlayerPrefs.GetFloat("stamina");
            System.DateTime date = System.Convert.ToDateTime(PlayerPrefs.GetString("TimeStamina"));
            System.DateTime newDate = System.DateTime.UtcNow;
            System.TimeSpan difference = newDate.Subtract(date);
            // difference.Seconds is the leftover beyond whole minutes. After 5 min 20 s, 5 points
            // are added, the next tick comes in 40 s, and the saved time moves back 20 s so the
            // partial minute is kept.
            changeStamina((int)difference.TotalMinutes);
            CurrentTime = Time.unscaledTime + 60 - difference.Seconds;
            PlayerPrefs.SetString("TimeStamina", System.DateTime.UtcNow.Subtract(new System.TimeSpan(0, 0, difference.Seconds)).ToString());
        }
        else
        {
            // Without a saved time, the pool starts full at 150.
            PlayerPrefs.SetString("TimeStamina", System.DateTime.UtcNow.ToString());
            Stamina = 150;
            PlayerPrefs.SetFloat("stamina", 150);
            CurrentTime = Time.unscaledTime + 60;
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps regeneration running when the time scale changes.
        if (CurrentTime <= Time.unscaledTime)
        {
            CurrentTime = Time.unscaledTime + 60;
            changeStamina(1);

            PlayerPrefs.SetString("TimeStamina", System.DateTime.UtcNow.ToString());
        }
    }
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            if (PlayerPrefs.HasKey("TimeStamina"))
            {
                Stamina = (int)PlayerPrefs.GetFloat("stamina");
                System.DateTime date = System.Convert.ToDateTime(PlayerPrefs.GetString("TimeStamina"));
                System.DateTime newDate = System.DateTime.UtcNow;
                System.TimeSpan difference = newDate.Subtract(date);
                changeStamina((int)difference.TotalMinutes);
                CurrentTime = Time.unscaledTime + 60 - difference.Seconds;
                PlayerPrefs.SetString("TimeStamina", System.DateTime.UtcNow.Subtract(new System.TimeSpan(0, 0, difference.Seconds)).ToString());
            }
            else
            {
                PlayerPrefs.SetString("TimeStamina", System.DateTime.UtcNow.ToString());
                Stamina = 150;
                PlayerPrefs.SetFloat("stamina", 150);
                CurrentTime = Time.unscaledTime + 60;
            }
        }

    }
    public void changeStamina(int value, bool clamp = false)
    {
        // Without clamp, gains are capped at 150 and do nothing once Stamina is above 150, while
        // costs have no lower bound. With clamp true, the value is added unchecked and can pass
        // 150.
        if (!clamp)
        {
            if (Stamina <= 150 && value > 0)
            {
                Stamina = Mathf.Clamp(Stamina + value, 0, 150);
            }
            else if (value < 0)
            {
                Stamina = Stamina + value;
            }
        }
        else
        {
            Stamina = Stamina + value;
        }
        PlayerPrefs.SetFloat("stamina", Stamina);
        if (MenuControl.Instance != null)
        {
            MenuControl.Instance.Stamina = Stamina;
        }
    }
    public bool CheckStamina(int value)
    {
        if (value > Stamina)
        {
            return false;
        }

        return true;
    }

}
