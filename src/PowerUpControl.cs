/*
 * Static flags that hold the selected power-ups from the level popup.
 */
using UnityEngine;

public class PowerUpControl : MonoBehaviour {

    public static bool powerUpAttack;
    public static bool powerUpDefense;
    public static bool powerUpHealths;
    public static bool AutoPlay;

}
