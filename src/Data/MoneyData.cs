/*
 * A ScriptableObject asset that holds the player's money and food counts. Each setter stores the
 * value and raises its change event on every assignment, even when the value is unchanged.
 * MoneyTextRefresh listens to MoneyChanged to redraw.
 */
using System;
using UnityEngine;

namespace VallaTra.Data
{
    [CreateAssetMenu(fileName = "Money Data", menuName = "Data/Money Data", order = 3)]
    public class MoneyData : ScriptableObject
    {
        [SerializeField]
        private int money;
        [SerializeField]
        private int food;

        /// <summary>
        /// These are public delegate fields, so subscribers must use += and -=. A plain = would
        /// replace all listeners.
        /// </summary>
        public Action MoneyChanged;
        public Action FoodChanged;

        public int Money
        {
            get
            {
                return money;
            }
            set
            {
                money = value;
                if (MoneyChanged != null)
                {
                    MoneyChanged();
                }
            }
        }
        public int Food
        {
            get
            {
                return food;
            }
            set
            {
                food = value;
                if (FoodChanged != null)
                {
                    FoodChanged();
                }
            }
        }
    }
}
