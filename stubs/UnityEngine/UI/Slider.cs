// A plain stand-in for the Unity engine's UI slider: only the value that Viewport2 sets.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value { get; set; }
    }
}
