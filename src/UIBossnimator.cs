/*
 * Restores normal time speed, then destroys this object when des runs.
 */
using UnityEngine;

 public class UIBossnimator : MonoBehaviour
 {
     void des()
     {
         Time.timeScale = 1f;
         Destroy(gameObject);
     }
 }
