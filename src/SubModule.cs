/*
 * Module entry point that adds DiaglogTestCampaignBehavior to campaign games, both when a new
 * campaign starts and when a saved one is loaded; other game types get nothing.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;


namespace ZBattleSkill
{
    public class SubModule : MBSubModuleBase
    {
        protected override void OnSubModuleLoad()
        {
            base.OnSubModuleLoad();

        }

        public override void OnCampaignStart(Game game, object starterObject)
        {
            // The starter object is cast to CampaignGameStarter only after the game type is
            // confirmed to be Campaign.
            if (game.GameType is Campaign)
            {
                var mCampaignGameStarter = (CampaignGameStarter)starterObject;
                AddBehaviors(mCampaignGameStarter);
            }
        }
        public override void OnGameLoaded(Game game, object initializerObject)
        {
            if (game.GameType is Campaign)
            {
                var mCampaignGameStarter = (CampaignGameStarter)initializerObject;
                AddBehaviors(mCampaignGameStarter);
            }
        }
        /// <summary>
        /// Both entry points go through this method, so new and loaded games get the same behavior.
        /// </summary>
        private void AddBehaviors(CampaignGameStarter gameInitializer)
        {
            gameInitializer.AddBehavior(new DiaglogTestCampaignBehavior());
        }
        public override void OnNewGameCreated(Game game, object initializerObject)
        {
        }


    }
}
