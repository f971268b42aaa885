/*
 * Goal met after a set number of one named item is collected, counted from GameState's
 * ItemCollected events. The fields are protected so the timed variant can reuse them.
 */
using VallaTra.Game;
using VallaTra.Utils;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    [CreateAssetMenu(fileName = "Level Item Data", menuName = "Data/Level Data/ Level Item ", order = 2)]
    public class LevelCollectItems : Level
    {
        [SerializeField] protected string itemName;
        [SerializeField] protected int needItems;
        [ReadOnly]
        [SerializeField] protected int currentItems;
        [SerializeField] protected string itemLocalizationName;
        protected GameState state;

        public override void Listen(GameState state)
        {
            this.state = state;
            currentItems = 0;
            state.ItemCollected += OnItemCollected;
        }

        public override void Unlisten()
        {
            state.ItemCollected -= OnItemCollected;
        }

        protected virtual void OnItemCollected(string item)
        {
            // Only an exact name match counts; any other item changes nothing and raises no info
            // change.
            if (item == itemName)
            {
                currentItems++;
                if (currentItems >= needItems)
                {
                    state.LevelFinished();
                }
                // Raised after the finish check, so listeners see the final count, such as 5/5.
                LevelInfoChanged();
            }
        }

        public override bool RefreshGameInfo => true;

        public override string GetLevelInfo()
        {
            // The label comes from itemLocalizationName and is followed by a count such as "2/5".
            return Singleton<LocalizationService>.Instance.GetTextByKey(itemLocalizationName) + ": " + currentItems + "/" + needItems;
        }
    }
}
