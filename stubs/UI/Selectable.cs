// Stand-in for UnityEngine.UI's controls: Button, Slider and Toggle hold what the player set.
// What a control calls when used is the host's `click Type.Method`.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        float v;
        /// <summary>Kept within the default range 0..1.</summary>
        public float value { get => v; set => v = Mathf.Clamp01(value); }
    }

    public class Toggle : Selectable
    {
        public bool isOn = true;
    }
}
