// Stand-in for the namespaces UnityEngine.EventSystems (src/PlayerControl.cs) and UnityEngine.SocialPlatforms
// (src/ProfileControl.cs): imported but nothing in them is used; a namespace exists once it holds a type.
namespace UnityEngine.EventSystems
{
    /// <summary>Stand-in for the UI event system; the host dispatches clicks itself.</summary>
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Stand-in for the social platform's user scope; nothing reads it.</summary>
    public enum UserScope { Global, FriendsOnly }
}
