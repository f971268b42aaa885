using System.Collections.Generic;
using UnityEngine;
using VallaTra.Data;
using VallaTra.Menu.Upgrades;
using VallaTra.Utils;

namespace VallaTra.Game
{
    /// <summary>
    /// Keeps the food in the player's reach; Eat (the eat button) eats the first one found.
    /// </summary>
    public class FoodController : MonoBehaviour
    {
        private readonly List<IEatable> foods = new List<IEatable>();

        public void FoodFound(IEatable food)
        {
            if (!foods.Contains(food))
            {
                foods.Add(food);
            }
        }

        public void FoodLost(IEatable food)
        {
            foods.Remove(food);
        }

        /// <summary>
        /// One food, and one more by the player's hunter chance; the food leaves the list before
        /// its Eaten runs, since Eaten may release it.
        /// </summary>
        public void Eat()
        {
            if (foods.Count == 0) return;

            var food = foods[0];
            foods.RemoveAt(0);
            var moneyData = Singleton<GameData>.Instance.moneyData;
            moneyData.Food++;
            if (Random.value < GameState.instance.player.GetComponent<PlayerUpgrades>().currentHunterChanceToGetMoreFood)
            {
                moneyData.Food++;
            }
            food.Eaten();
            Singleton<GameData>.Instance.saveData.Save();
        }
    }
}
