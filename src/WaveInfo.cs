 /*
  * Scene holder of map name, index and mode, reachable through Instace.
  */
 using UnityEngine;

 public class WaveInfo : MonoBehaviour
 {
     public static WaveInfo Instace;
     public string mapName;
     public int indexMap;
     public string modeMap;

     void Awake()
     {
         Instace = this;
     }
 }
