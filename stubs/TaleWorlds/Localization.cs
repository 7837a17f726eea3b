// Stand-in for the game's TaleWorlds.Localization assembly: only the members this module calls, written from those calls.
namespace TaleWorlds.Localization
{
    public class TextObject
    {
        string text;
        public TextObject(string text) { this.text = text; }
        /// <summary>
        /// The text without its leading localisation key: "{=Giblfhdx}DONE" gives "DONE".
        /// </summary>
        public override string ToString() { return text.StartsWith("{=") ? text.Substring(text.IndexOf('}') + 1) : text; }
    }
}
