/*
 * Mission logic that gives the player one selectable battle skill per mission. Ctrl+E opens a
 * selection menu whose callback, B_selskill, stores the chosen skill's id, name and cooldown.
 * Ctrl+Q then checks that the player is alive and the cooldown has run out, restarts the cooldown
 * and runs the effect: heal, disarm or charm nearby enemies, or open a 30 second window that
 * OnAgentHit uses to keep the player's health at 1 or more. Key presses do nothing until
 * AfterStart has run InitBattleTest, which sets the in-battle flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;

namespace ZBattleSkill
{
    class BattleTestLogic : MissionLogic
    {
        /// <summary>
        /// Read on every use, so it follows whatever Mission.MainAgent is at that moment; it may be
        /// null, which is why CheckAlive tests for null.
        /// </summary>
        public Agent PlayerAgent { get { return Mission.MainAgent; } }
        
        public override void AfterStart()
        {
            InitBattleTest();
        }
        /// <summary>
        /// True only for a non-null agent that is still active; Ctrl+Q uses it so that no skill is
        /// used without a live player agent.
        /// </summary>
        public bool CheckAlive(Agent agent)
        {
            return ((agent != null) && agent.IsActive());
        }
        /// <summary>
        /// Mission time when the current skill can be used again; it is set on every use from
        /// skill_cd.
        /// </summary>
        MissionTime skill_cooldown;
        /// <summary>
        /// Cooldown in seconds of the selected skill (60, 120, 180 or 300), set by B_selskill and
        /// read on the next use.
        /// </summary>
        float skill_cd;
        /// <summary>
        /// End of ability 4's 30 seconds, during which a hit leaves the player at health 1 at least.
        /// </summary>
        MissionTime skill_resist;
        /// <summary>
        /// Called once from AfterStart; it shows a load message and sets the flag that lets
        /// OnMissionTick react to key presses.
        /// </summary>
        void InitBattleTest()
        {
            InformationManager.DisplayMessage(new InformationMessage(new TextObject("----------测试加载成功-------------").ToString()));
            _playerinbattle = true;
        }

        /// <summary>
        /// While the ability 4 window is open, a hit that leaves the player's agent below 1 health
        /// is raised back to 1; hits on other agents, or hits after the window ends, are left as
        /// they are.
        /// </summary>
        public override void OnAgentHit(Agent affectedAgent, Agent affectorAgent, int damage, int weaponKind, int currentWeaponUsageIndex)
        {
            if (affectedAgent == PlayerAgent && !skill_resist.IsPast && affectedAgent.Health < 1)
            {
                affectedAgent.Health = 1;
            }
        }

        /// <summary>
        /// Stays false until InitBattleTest runs, so OnMissionTick ignores input before AfterStart.
        /// </summary>
        private bool _playerinbattle;
        /// <summary>
        /// 0 means no skill has been chosen yet, which blocks Ctrl+Q; B_selskill sets it to 1 to 4.
        /// </summary>
        int skill_id = 0;
        string skill_name = "未选择";
        /// <summary>
        /// Polls input every tick; each combination reacts when its key is released, so one press
        /// acts once.
        /// </summary>
        public override void OnMissionTick(float dt)
        {
            if (_playerinbattle)
            {
                if (Mission.InputManager.IsControlDown() && Mission.InputManager.IsKeyReleased(InputKey.E))
                {
                    // All four entries share the main hero's portrait; their identifiers 1 to 4
                    // are what B_selskill switches on.
                    List<InquiryElement> elementlist = new List<InquiryElement>();
                    elementlist.Add(new InquiryElement(1, "医疗(回复自身血量15%)(60秒CD)", new ImageIdentifier(CharacterCode.CreateFrom(Hero.MainHero.CharacterObject))));
                    elementlist.Add(new InquiryElement(2, "战吼(缴械最近的3名敌人)(120秒CD)", new ImageIdentifier(CharacterCode.CreateFrom(Hero.MainHero.CharacterObject))));
                    elementlist.Add(new InquiryElement(3, "感化(感化最近的敌人60秒)(180秒CD)", new ImageIdentifier(CharacterCode.CreateFrom(Hero.MainHero.CharacterObject))));
                    elementlist.Add(new InquiryElement(4, "死亡抗拒(30秒内生命不会低于1)(300秒CD)", new ImageIdentifier(CharacterCode.CreateFrom(Hero.MainHero.CharacterObject))));
                    // The choice comes back later through B_selskill; nothing in this branch
                    // changes the skill itself.
                    InformationManager.ShowMultiSelectionInquiry(new MultiSelectionInquiryData(new TextObject("请选择特技").ToString(), new TextObject("请选择特技").ToString(),
       elementlist, true, true, new TextObject("{=Giblfhdx}DONE").ToString(), "", B_selskill, null, ""), false);

                }
                // Needs a chosen skill and a live player agent; otherwise the press is ignored
                // without a message.
                if (Mission.InputManager.IsControlDown() && Mission.InputManager.IsKeyReleased(InputKey.Q) && skill_id > 0 && CheckAlive(PlayerAgent))
                {
                    if (skill_cooldown.IsPast)
                    {
                        // The cooldown starts before the effect runs, so it is spent even when no
                        // enemy is found.
                        skill_cooldown = MissionTime.SecondsFromNow(skill_cd);
                        InformationManager.AddQuickInformation(new TextObject("你使用了[" + skill_name + "]"), 0, null, "event:/ui/mission/arena_victory");
                        switch (skill_id)
                        {
                            case 1:
                                // Example: HealthLimit 100 adds 15, up to HealthLimit.
                                PlayerAgent.Health = Math.Min(PlayerAgent.Health + (PlayerAgent.HealthLimit * 0.15f), PlayerAgent.HealthLimit);
                                break;
                            case 2:
                                // Agents of the player's enemy team within 1000 units of the
                                // player's target position; Act_disarm stops once 3 of them have
                                // lost a weapon.
                                List<Agent> disarmTargets = Mission.Current.GetNearbyAllyAgents(PlayerAgent.GetTargetPosition(), 1000f, Mission.PlayerEnemyTeam).ToList();
                                if (disarmTargets.Count > 0)
                                {
                                    Act_disarm(disarmTargets, 3);
                                }
                                else
                                {
                                    C_msg("附近没有找到敌人!", Color.White);
                                }

                                break;
                            case 3:
                                // Same search as the disarm skill, but Act_Charm turns only the
                                // first non-hero human in the list.
                                List<Agent> charmTargets = Mission.Current.GetNearbyAllyAgents(PlayerAgent.GetTargetPosition(), 1000f, Mission.PlayerEnemyTeam).ToList();
                                if (charmTargets.Count > 0)
                                {
                                    Act_Charm(charmTargets, 1);
                                }
                                else
                                {
                                    C_msg("附近没有找到敌人!", Color.White);
                                }

                                break;
                            case 4:
                                // Opens the window checked by OnAgentHit; using the skill again
                                // after its cooldown starts a new 30 second window from that
                                // moment.
                                skill_resist = MissionTime.SecondsFromNow(30f);
                                break;
                        }
                    }
                    else
                    {
                        // Remaining seconds as a double; for example, a 60 second cooldown started
                        // at mission time 100 and checked at 130 shows 30.
                        double ts = skill_cooldown.ToSeconds - MissionTime.Now.ToSeconds;
                        C_msg("当前技能[" + skill_name + "]剩余冷却时间[" + ts.ToString() + "]秒", Color.White);
                    }
                }
            }
        }
        /// <summary>
        /// Only the first selected entry is read, and an unknown identifier falls back to skill 1.
        /// Changing skill does not reset skill_cooldown, so a cooldown that is already running
        /// still blocks the new skill until it ends.
        /// </summary>
        void B_selskill(List<InquiryElement> element)
        {
            switch (element.First().Identifier)
            {
                case 1:
                    skill_id = 1;
                    skill_name = "医疗";
                    skill_cd = 60f;
                    break;
                case 2:
                    skill_id = 2;
                    skill_name = "战吼";
                    skill_cd = 120f;
                    break;
                case 3:
                    skill_id = 3;
                    skill_name = "感化";
                    skill_cd = 180f;
                    break;
                case 4:
                    skill_id = 4;
                    skill_name = "死亡抗拒";
                    skill_cd = 300f;
                    break;
                default:
                    skill_id = 1;
                    skill_name = "医疗";
                    skill_cd = 60f;
                    break;
            }
            InformationManager.AddQuickInformation(new TextObject("当前特技切换为[" + skill_name + "]技能冷却[" + skill_cd.ToString() + "秒]"), 0, null, "event:/ui/mission/arena_victory");
        }

        void C_msg(string str, Color color)
        {
            InformationManager.DisplayMessage(new InformationMessage(new TextObject(str).ToString(), color));
        }


        /// <summary>
        /// Walks the list in order and moves each non-hero human to the player's team, stopping
        /// once num agents have been charmed; heroes and non-human agents are skipped and do not
        /// count toward num.
        /// </summary>
        private void Act_Charm(List<Agent> list, int num = 0)
        {
            int charmed = 0;
            foreach (Agent agent in list)
            {
                if (agent.Character.IsHero == false)
                {
                    if (agent.IsHuman)
                    {
                        agent.SetTeam(PlayerAgent.Team, true);
                        InformationManager.DisplayMessage(new InformationMessage(new TextObject(agent.Name + "被" + PlayerAgent.Name + "感化了!").ToString()));
                        charmed++;
                    }
                    if (charmed >= num)
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// For each agent, drops every melee or ranged weapon in the first five equipment slots,
        /// counting both weapons and agents that lost at least one. It stops after num agents have
        /// been disarmed, or at the end of the list, and then reports both counts; agents without
        /// such weapons do not count toward num.
        /// </summary>
        private void Act_disarm(List<Agent> list, int num = 0)
        {
            int disarmedAgents = 0;
            int disarmedWeapons = 0;
            foreach (Agent agent in list)
            {
                bool disarmed = false;
                // The slot number is cast to EquipmentIndex; the usage item check skips empty
                // slots and items that are neither melee nor ranged weapons.
                for (int E = 0; E < 5; E++)
                {
                    WeaponComponentData currentUsageItem = agent.Equipment[E].CurrentUsageItem;
                    if (currentUsageItem != null && currentUsageItem.WeaponFlags.HasAnyFlag(WeaponFlags.MeleeWeapon | WeaponFlags.RangedWeapon))
                    {
                        if (agent.Equipment[(EquipmentIndex)E].IsEmpty == false)
                        {
                            InformationManager.DisplayMessage(new InformationMessage(new TextObject(agent.Name + "的[" + agent.Equipment[E].GetModifiedItemName() + "]被缴械了!").ToString()));
                            agent.DropItem((EquipmentIndex)E);
                            disarmedWeapons++;
                            if (disarmed == false)
                            {
                                disarmed = true;
                            }
                        }
                    }

                }
                if (disarmed)
                {
                    disarmedAgents++;
                }
                if (disarmedAgents >= num)
                {
                    break;
                }
            }
            // The message counts agents, then weapons; for example 3 agents with 2 weapons each
            // gives 3 and 6.
            InformationManager.DisplayMessage(new InformationMessage(new TextObject(disarmedAgents + "名士兵的" + disarmedWeapons + "把武器被缴械了!").ToString()));
        }
    }
}
