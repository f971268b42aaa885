/*
 * Moves gold and food between this saved record and the MoneyData asset from GameData. Save copies
 * the live values in. Load writes them back and raises MoneyData's change events. LoadDefault sets
 * both to zero.
 */
using System;

namespace VallaTra.Data
{
    [Serializable]
    public class MoneySaveData : ISavable
    {
        private int gold;
        private int food;

        public MoneyData Data
        {
            get
            {
                return Utils.Singleton<GameData>.Instance.moneyData;
            }
        }

        public void Load()
        {
            Data.Money = gold;
            Data.Food = food;
        }

        public void LoadDefault()
        {
            Data.Money = 0;
            Data.Food = 0;
        }

        public void Save()
        {
            gold = Data.Money;
            food = Data.Food;
        }
    }
}
