using UnityEngine;
using PathologicalGames;

/// <summary>
/// Takes the hero and everything he shows out of the pool "player" and puts it back: the hero,
/// his afterimages, VIP aura, gear pieces, slashes, skill effects and floating texts. A name with
/// no prefab (such as "wing100", no wing) still gives an empty object.
/// </summary>
public class PoolPlayer : MonoBehaviour
{
    public static PoolPlayer Instance;

    void Awake()
    {
        Instance = this;
    }

    public Transform CreatePlayer(string name)
    {
        return PoolManager.Pools["player"].Spawn(name);
    }
    /// <summary>
    /// Gear comes out under the pool; PlayerControl parents it to the sword, head or wing bone.
    /// </summary>
    public Transform CreateWeapon(string name)
    {
        return CreatePlayer(name);
    }
    public Transform CreateHelmet(string name)
    {
        return CreatePlayer(name);
    }
    public Transform ChangeWing(string name)
    {
        return CreatePlayer(name);
    }
    public void DesObj(Transform obj)
    {
        PoolManager.Pools["player"].Despawn(obj);
    }
}
