// A plain stand-in of the game engine's user interface parts: each keeps what it shows; the
// host sets a slider or a toggle as a player's hand would.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        internal override string Describe() => "image " + OnOff(enabled) + (sprite == null ? "" : " sprite " + sprite.name);
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
        internal override string Describe() => "text " + OnOff(enabled) + " \"" + text.Replace("\n", "\\n") + "\"";
    }

    public class Slider : Behaviour
    {
        float v;
        /// <summary>Kept between 0 and 1, the slider's ends.</summary>
        public float value { get => v; set => v = System.Math.Clamp(value, 0f, 1f); }
        internal override string Describe() => "slider " + Num(v);
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
        internal override string Describe() => "toggle " + OnOff(isOn);
    }
}
