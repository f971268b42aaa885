using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VallaTra.Menu.Upgrades
{
    /// <summary>
    /// Asset listing the shop's upgrades in a fixed order; the levels are saved by
    /// UpgradeSaveData.
    /// </summary>
    [CreateAssetMenu(fileName = "Upgrade Data", menuName = "Data/Upgrade Data", order = 5)]
    public class UpgradeData : ScriptableObject, IEnumerable<UpgradeData.UpgradeInfo>
    {
        public UpgradeInfo[] upgrades;

        public int Count => upgrades.Length;

        /// <summary>
        /// The name is the one the code uses, such as "lifeUpgradeName", and also the
        /// localization key shown in the shop. Null when no upgrade has that name.
        /// </summary>
        public UpgradeInfo GetUpgradeByName(string name)
        {
            return upgrades.FirstOrDefault(u => u.name == name);
        }

        public IEnumerator<UpgradeInfo> GetEnumerator()
        {
            return ((IEnumerable<UpgradeInfo>)upgrades).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        [Serializable]
        public class UpgradeInfo
        {
            public string name;

            [SerializeField]
            private int price;

            [SerializeField]
            private int currentUpgradeLevel;

            /// <summary>
            /// The same price for every level.
            /// </summary>
            public int Price
            {
                get { return price; }
                set { price = value; }
            }

            public int CurrentUpgradeLevel
            {
                get { return currentUpgradeLevel; }
                set { currentUpgradeLevel = value; }
            }
        }
    }
}
