/*
 * Keeps a text showing the current money. It writes the value once in Start, then rewrites it on
 * each MoneyChanged event. It unsubscribes in OnDestroy, so the event keeps no handler for a
 * destroyed component.
 */
using VallaTra.Data;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Data
{
    public class MoneyTextRefresh : MonoBehaviour {

        [SerializeField] private Text moneyText;

        void Start()
        {
            moneyText.text = Utils.Singleton<GameData>.Instance.moneyData.Money.ToString();
            Utils.Singleton<GameData>.Instance.moneyData.MoneyChanged += ChangeMoneyText;
        }

        private void OnDestroy()
        {
            Utils.Singleton<GameData>.Instance.moneyData.MoneyChanged -= ChangeMoneyText; 
        }

        private void ChangeMoneyText()
        {
            moneyText.text = Utils.Singleton<GameData>.Instance.moneyData.Money.ToString();
        }
    }
}
