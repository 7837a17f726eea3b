/*
 * Drives the module end to end through Program, with no game running. Each test builds a fresh
 * campaign and battle, replays typed lines, and checks the mission and the logged texts. An
 * optional change callback alters the battle before the mission starts. The tests share static
 * state (CampaignEvents, InformationManager, Mission.Current), which is why Loading has to reset
 * the event by hand.
 */
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using Xunit;
using ZBattleSkill.Example;

namespace ZBattleSkill.Tests
{
    /// <summary>
    /// Each test goes through SubModule as the example does: SubModule.xml, a campaign, a battle, typed lines.
    /// </summary>
    public class BattleSkillTests
    {
        static Mission Start(GameType type, bool load = false, Action<Mission> change = null)
        {
            InformationManager.Messages.Clear();
            Program.StartCampaign(type, load);
            Mission mission = Program.Battle();
            // The change must come before Start: Attaching shows that the combat type and scene
            // present at start decide whether a behaviour is attached.
            change?.Invoke(mission);
            mission.Start();
            return mission;
        }

        static Mission Play(Mission mission, params string[] lines)
        {
            foreach (string line in lines)
            {
                Program.Play(mission, line);
            }
            return mission;
        }

        static void OnlyFarEnemy(Mission mission)
        {
            mission.Agents.RemoveAll(a => a.Team == mission.PlayerEnemyTeam && a.Name != "士兵5");
        }

        static Agent Named(Mission mission, string name) { return mission.Agents.First(a => a.Name == name); }

        [Fact]
        public void Loading()
        {
            Assert.Single(Start(new Campaign()).Behaviours);
            Assert.Single(Start(new Campaign(), true).Behaviours);
            // Campaign's constructor replaces the static mission-started event. Without this line,
            // the listener from the campaign above would still add a behaviour to the plain
            // GameType mission.
            new Campaign(); // a new game: no listener is left from the campaigns above
            Assert.Empty(Start(new GameType()).Behaviours);
        }

        [Fact]
        public void Attaching()
        {
            Assert.Single(Start(new Campaign()).Behaviours);
            Assert.Equal("----------测试加载成功-------------", InformationManager.Messages.Single());
            Assert.Empty(Start(new Campaign(), false, m => m.CombatType = Mission.MissionCombatType.NoCombat).Behaviours);
            Assert.Empty(Start(new Campaign(), false, m => m.Scene = null).Behaviours);
        }

        [Fact]
        public void Choosing()
        {
            Mission mission = Play(Start(new Campaign()), "ctrl+e");
            Assert.Equal(4, InformationManager.Inquiry.InquiryElements.Count);
            Play(mission, "3");
            Assert.Equal("当前特技切换为[感化]技能冷却[180秒]", InformationManager.Messages.Last());
            Play(mission, "ctrl+e");
            // Calls the action directly with identifier 9, which no element has. The expected text
            // is the same skill and 60-second cooldown that element 1 gives in Cooldown.
            InformationManager.Inquiry.AffirmativeAction([new InquiryElement(9, "", null)]);
            Assert.Equal("当前特技切换为[医疗]技能冷却[60秒]", InformationManager.Messages.Last());
        }

        [Fact]
        public void Healing()
        {
            Assert.Equal(55, Play(Start(new Campaign()), "ctrl+e", "1", "ctrl+q").MainAgent.Health);
            // The heal adds 15 (40 to 55 above) but stops at HealthLimit, so 95 gives 100, not
            // 110.
            Assert.Equal(100, Play(Start(new Campaign(), false, m => m.MainAgent.Health = 95), "ctrl+e", "1", "ctrl+q").MainAgent.Health);
            // hit 100 leaves health at -60, so MainAgent is already null when ctrl+q runs.
            Assert.Null(Play(Start(new Campaign()), "ctrl+e", "1", "hit 100", "ctrl+q").MainAgent);
        }

        [Fact]
        public void Disarming()
        {
            Mission mission = Play(Start(new Campaign()), "ctrl+e", "2", "ctrl+q");
            // The count fits the lord's sword plus a sword and bow from each of two soldiers.
            // Shields, whose flags are 0, stay, as the slot 2 check shows.
            Assert.Equal("3名士兵的5把武器被缴械了!", InformationManager.Messages.Last());
            Assert.True(Named(mission, "领主").Equipment[0].IsEmpty && Named(mission, "士兵2").Equipment[1].IsEmpty);
            Assert.False(Named(mission, "士兵2").Equipment[2].IsEmpty || Named(mission, "士兵3").Equipment[0].IsEmpty);
            // OnlyFarEnemy leaves only 士兵5, at x 2000, as an enemy.
            mission = Play(Start(new Campaign(), false, OnlyFarEnemy), "ctrl+e", "2", "ctrl+q");
            Assert.Equal("附近没有找到敌人!", InformationManager.Messages.Last());
            Assert.False(Named(mission, "士兵5").Equipment[0].IsEmpty);
        }

        [Fact]
        public void Charming()
        {
            // The horse at x 1 is nearest but not human, and the lord at x 5 is a hero, so 士兵1 at
            // x 6 is the only agent that changes sides.
            Mission mission = Play(Start(new Campaign(), false, m => m.Agents.Add(new Agent { Name = "马", IsHuman = false, Team = m.PlayerEnemyTeam, Position = new Vec3 { x = 1 } })), "ctrl+e", "3", "ctrl+q");
            Assert.Equal(new[] { "士兵1" }, mission.Agents.Where(a => a.Team == mission.PlayerTeam && a != mission.MainAgent).Select(a => a.Name));
            Play(Start(new Campaign(), false, OnlyFarEnemy), "ctrl+e", "3", "ctrl+q");
            Assert.Equal("附近没有找到敌人!", InformationManager.Messages.Last());
        }

        [Fact]
        public void Cooldown()
        {
            // With no skill chosen, ctrl+q logs nothing beyond the load message.
            Mission mission = Play(Start(new Campaign()), "ctrl+q");
            Assert.Single(InformationManager.Messages);
            // Plain q, without ctrl, does not use the skill.
            Play(mission, "ctrl+e", "1", "q");
            Assert.Equal(40, mission.MainAgent.Health);
            // The second ctrl+q comes at the same moment (dt 0), so it only reports the full 60
            // seconds left.
            Play(mission, "ctrl+q", "ctrl+q");
            Assert.Equal(55, mission.MainAgent.Health);
            Assert.Equal("当前技能[医疗]剩余冷却时间[60]秒", InformationManager.Messages.Last());
            // After exactly 60 seconds the cooldown is over and the heal works again, taking
            // health from 55 to 70.
            Play(mission, "wait 60", "ctrl+q");
            Assert.Equal(70, mission.MainAgent.Health);
        }

        [Fact]
        public void ResistingDeath()
        {
            // A blow of 100 at health 40 leaves the player at 1 while the skill lasts.
            Mission mission = Play(Start(new Campaign()), "ctrl+e", "4", "ctrl+q", "hit 100");
            Assert.Equal(1, mission.MainAgent.Health);
            // By 31 seconds the effect has ended, so the same blow kills and MainAgent becomes
            // null.
            Play(mission, "wait 31", "hit 100");
            Assert.Null(mission.MainAgent);
        }
    }
}
