// Stand-in for the game's TaleWorlds.Core assembly: only the members this module calls, written from those calls.
using System;
using System.Collections.Generic;
using TaleWorlds.Library;
using TaleWorlds.Localization;

namespace TaleWorlds.Core
{
    /// <summary>
    /// Game types cut down to the members the module uses. Several constructors and factories here
    /// drop arguments that the game's classes keep or use, such as a message's colour or an
    /// inquiry's negative action.
    /// </summary>
    public class GameType { }

    public class Game
    {
        public GameType GameType;
    }

    public interface IMission { }

    public class BasicCharacterObject
    {
        public bool IsHero;
    }

    public class CharacterCode
    {
        /// <summary>
        /// The character is ignored here, so every code is empty, whereas the game's CreateFrom
        /// encodes the character's appearance.
        /// </summary>
        public static CharacterCode CreateFrom(BasicCharacterObject character) { return new CharacterCode(); }
    }

    public class ImageIdentifier
    {
        public ImageIdentifier(CharacterCode code) { }
    }

    public class InquiryElement
    {
        public int Identifier;
        public string Title;
        public InquiryElement(int identifier, string title, ImageIdentifier image) { Identifier = identifier; Title = title; }
    }

    public class MultiSelectionInquiryData
    {
        public string TitleText;
        public List<InquiryElement> InquiryElements;
        public Action<List<InquiryElement>> AffirmativeAction;
        public MultiSelectionInquiryData(string titleText, string descriptionText, List<InquiryElement> inquiryElements, bool isExitShown, bool isMultiSelection,
            string affirmativeText, string negativeText, Action<List<InquiryElement>> affirmativeAction, Action<List<InquiryElement>> negativeAction, string soundEventPath)
        {
            TitleText = titleText;
            InquiryElements = inquiryElements;
            AffirmativeAction = affirmativeAction;
        }
    }

    public class InformationMessage
    {
        public string Information;
        public InformationMessage(string information) { Information = information; }
        public InformationMessage(string information, Color color) : this(information) { }
    }

    /// <summary>
    /// The game's message log: each text goes to the console and to Messages. A shown inquiry stays in
    /// Inquiry until the host picks from it.
    /// </summary>
    public static class InformationManager
    {
        public static List<string> Messages = new List<string>();
        public static MultiSelectionInquiryData Inquiry;
        static void Log(string text) { Console.WriteLine(text); Messages.Add(text); }
        public static void DisplayMessage(InformationMessage message) { Log(message.Information); }
        public static void AddQuickInformation(TextObject message, int priority, BasicCharacterObject announcer, string soundEventPath) { Log(message.ToString()); }
        public static void ShowMultiSelectionInquiry(MultiSelectionInquiryData data, bool pauseGame)
        {
            Inquiry = data;
            Log(data.TitleText);
            for (int i = 0; i < data.InquiryElements.Count; i++)
            {
                Log((i + 1) + ". " + data.InquiryElements[i].Title);
            }
        }
    }

    [Flags]
    public enum WeaponFlags { MeleeWeapon = 1, RangedWeapon = 2 }

    public static class WeaponFlagsExtensions
    {
        public static bool HasAnyFlag(this WeaponFlags flags, WeaponFlags any) { return (flags & any) != 0; }
    }

    public class WeaponComponentData
    {
        public WeaponFlags WeaponFlags;
    }

    public enum EquipmentIndex { Weapon0, Weapon1, Weapon2, Weapon3, Weapon4 }
}
