/*
 * Campaign behavior that adds a BattleTestLogic to each combat mission that has a scene, as the
 * mission starts; it keeps no saved data.
 */
using System;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;

namespace ZBattleSkill
{
    class DiaglogTestCampaignBehavior : CampaignBehaviorBase
    {
        void C_msg(string str, Color color)
        {
            InformationManager.DisplayMessage(new InformationMessage(new TextObject(str).ToString(), color));
        }



        public override void RegisterEvents()
        {
            // The listener is non-serialized, so the subscription is not stored with the campaign.
            CampaignEvents.OnMissionStartedEvent.AddNonSerializedListener(this, new Action<IMission>(FindBattle));
        }


        public override void SyncData(IDataStore dataStore)
        {
        }

        public void FindBattle(IMission mission)
        {
            // Casts the started mission to Mission; non-combat missions and missions without a
            // scene get no skill logic.
            if (((Mission)mission).CombatType == Mission.MissionCombatType.Combat)
            {
                if (Mission.Current.Scene != null)
                {
                    Mission.Current.AddMissionBehaviour(new BattleTestLogic());
                }
            }
        }
    }
}
