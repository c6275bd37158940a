// A stand-in for the Unity engine, not Unity: the UI text the scripts in src/ write.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
