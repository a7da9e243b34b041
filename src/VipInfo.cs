   /*
    * Data asset for one VIP tier, created from the asset menu; it stores values and contains no
    * logic.
    */
   using UnityEngine;

   [CreateAssetMenu()]
   public class VipInfo : ScriptableObject
   {
       public int idVip;
       public string namevip;
       public float increaseGold;
       public int indexEffect;
       public int countGemDaily;
       public float boostPower;
       public float boostExp;
       public float increaseLucky;

       public int[] indexInventory;
   }
