/*
 * Level whose goal text and lose text come from localization keys. It subscribes to no GameState
 * events, so nothing here tracks progress or calls LevelFinished.
 */
using VallaTra.Game;
using UnityEngine;
using VallaTra.Utils;

namespace VallaTra.Data.Levels
{
    [CreateAssetMenu(fileName = "Level MiniGame", menuName = "Data/Level Data/Level Mini Game ", order = 10)]
    public class LevelMiniGame : Level
    {
        [SerializeField] private string shortDescriptionLocalizationKey;
        [SerializeField] private string loseMessage;
        private GameState state;

        public override void Listen(GameState state)
        {
            // The state is only stored, so Unlisten has nothing to remove.
            this.state = state;
        }

        public override void Unlisten()
        {
        }

        public override bool RefreshGameInfo => true;

        public override string GetLevelInfo()
        {
            return Singleton<LocalizationService>.Instance.GetTextByKey(shortDescriptionLocalizationKey);
        }

        public override string GetLoseMessage()
        {
            return Singleton<LocalizationService>.Instance.GetTextByKey(loseMessage);
        }
    }
}
