// Plays the game's part for the module: it loads the module that SubModule.xml names, starts a campaign
// and a battle, and turns each typed line into one tick.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace ZBattleSkill.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            StartCampaign(new Campaign(), args.Contains("load"));
            Mission mission = Battle();
            mission.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Play(mission, line.Trim());
                Console.WriteLine(mission.MainAgent == null ? "HP 0" : "HP " + mission.MainAgent.Health + "/" + mission.MainAgent.HealthLimit);
            }
        }

        /// <summary>
        /// Creates the class that SubModule.xml names from the DLL that it names, and hands it a game of
        /// this type, new or loaded.
        /// </summary>
        public static void StartCampaign(GameType type, bool load)
        {
            XElement sub = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "SubModule.xml")).Descendants("SubModule").First();
            Func<string, string> value = name => sub.Element(name).Attribute("value").Value;
            var module = (MBSubModuleBase)Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, value("DLLName"))).CreateInstance(value("SubModuleClassType"));
            var game = new Game { GameType = type };
            if (load)
            {
                module.OnGameLoaded(game, new CampaignGameStarter());
            }
            else
            {
                module.OnCampaignStart(game, new CampaignGameStarter());
            }
        }

        static readonly MissionWeapon Sword = Weapon("剑", WeaponFlags.MeleeWeapon), Bow = Weapon("弓", WeaponFlags.RangedWeapon), Shield = Weapon("盾", 0);

        /// <summary>
        /// A combat mission with a scene, not started yet: the player at health 40 of 100; on the enemy team
        /// a lord with a sword nearest, four soldiers with a sword, a bow and a shield, and one more soldier
        /// over 1000 away.
        /// </summary>
        public static Mission Battle()
        {
            var mission = new Mission { Scene = new object() };
            mission.MainAgent = Add(mission, "玩家", mission.PlayerTeam, 0, Hero.MainHero.CharacterObject);
            mission.MainAgent.Health = 40;
            Add(mission, "领主", mission.PlayerEnemyTeam, 5, new BasicCharacterObject { IsHero = true }, Sword);
            for (int i = 1; i <= 5; i++)
            {
                Add(mission, "士兵" + i, mission.PlayerEnemyTeam, i < 5 ? 5 + i : 2000, new BasicCharacterObject(), Sword, Bow, Shield);
            }
            return mission;
        }

        static MissionWeapon Weapon(string name, WeaponFlags flags)
        {
            return new MissionWeapon { Name = name, CurrentUsageItem = new WeaponComponentData { WeaponFlags = flags } };
        }

        static Agent Add(Mission mission, string name, Team team, float x, BasicCharacterObject character, params MissionWeapon[] weapons)
        {
            var agent = new Agent { Name = name, Team = team, Position = new Vec3 { x = x }, Character = character };
            for (int i = 0; i < weapons.Length; i++)
            {
                agent.Equipment[i] = weapons[i];
            }
            mission.Agents.Add(agent);
            return agent;
        }

        /// <summary>
        /// One typed line is one tick: ctrl+e, ctrl+q, e or q releases that key; a number N picks element N
        /// of the open inquiry; wait S lets S seconds pass; hit D has the nearest living enemy strike the player for D.
        /// </summary>
        public static void Play(Mission mission, string line)
        {
            string[] words = line.Split(' ');
            float dt = 0;
            int n;
            if (words[0] == "wait")
            {
                dt = float.Parse(words[1]);
            }
            else if (words[0] == "hit" && mission.MainAgent != null)
            {
                mission.Hit(mission.MainAgent, mission.GetNearbyAllyAgents(mission.MainAgent.GetTargetPosition(), float.MaxValue, mission.PlayerEnemyTeam).FirstOrDefault(), int.Parse(words[1]));
            }
            else if (int.TryParse(line, out n) && InformationManager.Inquiry != null)
            {
                MultiSelectionInquiryData inquiry = InformationManager.Inquiry;
                InformationManager.Inquiry = null;
                inquiry.AffirmativeAction(new List<InquiryElement> { inquiry.InquiryElements[n - 1] });
            }
            else
            {
                InputKey key;
                Enum.TryParse(line.Replace("ctrl+", ""), true, out key);
                mission.InputManager.Released = key;
                mission.InputManager.ControlDown = line.StartsWith("ctrl+");
            }
            mission.Tick(dt);
        }
    }
}
