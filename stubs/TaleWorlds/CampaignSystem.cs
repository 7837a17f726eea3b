// Stand-in for the game's TaleWorlds.CampaignSystem assembly: only the members this module calls, written from those calls.
using System;
using System.Collections.Generic;
using TaleWorlds.Core;

namespace TaleWorlds.CampaignSystem
{
    /// <summary>
    /// A new campaign starts with no listeners on CampaignEvents, as a new game does.
    /// </summary>
    public class Campaign : GameType
    {
        public Campaign() { CampaignEvents.OnMissionStartedEvent = new MbEvent<IMission>(); }
    }

    public class MbEvent<T>
    {
        List<Action<T>> listeners = new List<Action<T>>();
        public void AddNonSerializedListener(object owner, Action<T> action) { listeners.Add(action); }
        public void Invoke(T value)
        {
            foreach (Action<T> listener in listeners)
            {
                listener(value);
            }
        }
    }

    public static class CampaignEvents
    {
        public static MbEvent<IMission> OnMissionStartedEvent = new MbEvent<IMission>();
    }

    public interface IDataStore { }

    public abstract class CampaignBehaviorBase
    {
        public abstract void RegisterEvents();
        public abstract void SyncData(IDataStore dataStore);
    }

    public class CampaignGameStarter
    {
        public void AddBehavior(CampaignBehaviorBase behavior) { behavior.RegisterEvents(); }
    }

    public class Hero
    {
        public static Hero MainHero = new Hero();
        public BasicCharacterObject CharacterObject = new BasicCharacterObject { IsHero = true };
    }
}
