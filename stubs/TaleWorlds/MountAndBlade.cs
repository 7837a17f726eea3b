// Stand-in for the game's TaleWorlds.MountAndBlade assembly: only the members this module calls, written from those
// calls, and the engine's own part of running a mission (Start, Tick, Hit).
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;

namespace TaleWorlds.MountAndBlade
{
    public class MBSubModuleBase
    {
        protected virtual void OnSubModuleLoad() { }
        public virtual void OnCampaignStart(Game game, object starterObject) { }
        public virtual void OnGameLoaded(Game game, object initializerObject) { }
        public virtual void OnNewGameCreated(Game game, object initializerObject) { }
    }

    public class MissionBehaviour
    {
        public Mission Mission;
        public virtual void AfterStart() { }
        public virtual void OnMissionTick(float dt) { }
        public virtual void OnAgentHit(Agent affectedAgent, Agent affectorAgent, int damage, int weaponKind, int currentWeaponUsageIndex) { }
    }

    public class MissionLogic : MissionBehaviour { }

    public class Team { }

    /// <summary>
    /// One equipment slot; the default is the empty slot.
    /// </summary>
    public struct MissionWeapon
    {
        public WeaponComponentData CurrentUsageItem;
        public string Name;
        public bool IsEmpty { get { return CurrentUsageItem == null; } }
        public string GetModifiedItemName() { return Name; }
    }

    public class MissionEquipment
    {
        MissionWeapon[] slots = new MissionWeapon[5];
        public MissionWeapon this[int index] { get { return slots[index]; } set { slots[index] = value; } }
        public MissionWeapon this[EquipmentIndex index] { get { return slots[(int)index]; } }
    }

    public class Agent
    {
        public float Health = 100, HealthLimit = 100;
        public string Name;
        public BasicCharacterObject Character = new BasicCharacterObject();
        public bool IsHuman = true;
        public Team Team;
        public Vec3 Position;
        public MissionEquipment Equipment = new MissionEquipment();
        public bool IsActive() { return Health > 0; }
        public void SetTeam(Team team, bool synchronize) { Team = team; }
        public Vec3 GetTargetPosition() { return Position; }
        public void DropItem(EquipmentIndex index) { Equipment[(int)index] = default(MissionWeapon); }
    }

    public class Mission : IMission
    {
        public enum MissionCombatType { Combat, NoCombat }
        public static Mission Current;
        public Agent MainAgent;
        public Team PlayerTeam = new Team(), PlayerEnemyTeam = new Team();
        public MissionCombatType CombatType;
        public object Scene;
        public InputContext InputManager = new InputContext();
        public List<MissionBehaviour> Behaviours = new List<MissionBehaviour>();
        public List<Agent> Agents = new List<Agent>();
        public float Time;

        public void AddMissionBehaviour(MissionBehaviour behaviour)
        {
            behaviour.Mission = this;
            Behaviours.Add(behaviour);
        }

        /// <summary>
        /// The living agents of team within radius of center, nearest first.
        /// </summary>
        public IEnumerable<Agent> GetNearbyAllyAgents(Vec3 center, float radius, Team team)
        {
            return Agents.Where(a => a.Team == team && a.IsActive() && a.Position.Distance(center) <= radius).OrderBy(a => a.Position.Distance(center));
        }

        /// <summary>
        /// The mission becomes Current, the campaign hears that it started, then each behaviour starts.
        /// </summary>
        public void Start()
        {
            Current = this;
            CampaignEvents.OnMissionStartedEvent.Invoke(this);
            foreach (MissionBehaviour behaviour in Behaviours)
            {
                behaviour.AfterStart();
            }
        }

        /// <summary>
        /// dt seconds pass and each behaviour ticks; the keys set for this tick are then let go.
        /// </summary>
        public void Tick(float dt)
        {
            Time += dt;
            foreach (MissionBehaviour behaviour in Behaviours)
            {
                behaviour.OnMissionTick(dt);
            }
            InputManager = new InputContext();
        }

        /// <summary>
        /// The blow takes damage off the victim's health, then each behaviour hears of the hit; a player
        /// left without health has no MainAgent from then on.
        /// </summary>
        public void Hit(Agent victim, Agent attacker, int damage)
        {
            victim.Health -= damage;
            foreach (MissionBehaviour behaviour in Behaviours)
            {
                behaviour.OnAgentHit(victim, attacker, damage, 0, 0);
            }
            if (victim == MainAgent && !victim.IsActive())
            {
                MainAgent = null;
            }
        }
    }

    /// <summary>
    /// A moment on the current mission's clock; default(MissionTime) is past.
    /// </summary>
    public struct MissionTime
    {
        double seconds;
        public static MissionTime Now { get { return SecondsFromNow(0); } }
        public static MissionTime SecondsFromNow(float seconds) { return new MissionTime { seconds = Mission.Current.Time + seconds }; }
        public bool IsPast { get { return seconds <= Mission.Current.Time; } }
        public double ToSeconds { get { return seconds; } }
    }
}
