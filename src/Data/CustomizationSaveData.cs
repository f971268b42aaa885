/*
 * Copies the player's customization state between the shared CustomizationData in the GameData
 * singleton and this serializable object's private fields. Save turns each item list into a bool
 * array of bought flags and stores the current indexes. Load pushes those arrays and indexes back
 * into the items, and LoadDefault builds a fresh state where only the first item of each list is
 * bought. Baby skins keep their own bought array, read from and written to the same skin list. The
 * mount index is kept in magicCurrentIndex and the armor index in spotsCurrentIndex, in both
 * directions.
 */
using VallaTra.Menu.Customization;
using VallaTra.Utils;
using System;
using UnityEngine;

namespace VallaTra.Data { 

	[Serializable]
    public class CustomizationSaveData : ISavable {
        bool firstLaunch;
        bool showTutorial;
		bool[] boughtMount;
		bool[] boughtSkins;
		bool[] boughtHats;
		bool[] babyBoughtSkins;
		bool[] boughtArmor;
		int magicCurrentIndex;
		int skinCurrentIndex;
		int hatCurrentIndex;
		int spotsCurrentIndex;
		int antlersCurrentIndex;
		/// <summary>
		/// Looked up on every access, so Load and Save act on whatever CustomizationData the
		/// singleton holds at the time of the call.
		/// </summary>
		public CustomizationData Data { get => Singleton<GameData>.Instance.customiztionData; }

		public void Load() {
			Data.firstLaunch = firstLaunch;
            Data.showTutorial = showTutorial;
            // Items added to the data after the save was written load as unbought.
            LoadArray(ref boughtMount, Data.mount);
			LoadBabySkins(ref babyBoughtSkins, Data.skins);
			LoadArray(ref boughtSkins, Data.skins);
			LoadArray(ref boughtHats, Data.hats);
			LoadArray(ref boughtArmor, Data.armor);
			LoadCustomizationIndexes( skinCurrentIndex, hatCurrentIndex,  magicCurrentIndex, spotsCurrentIndex);
		}

		public void LoadDefault() {
			Data.firstLaunch = true;
			Data.showTutorial = true;
            // Both copies are set here, so this object and Data agree on first launch without a
            // Save.
            firstLaunch = true;
            showTutorial = true;
            // Each default array matches the current list length and has index 0 set to true, so
            // the first mount, skin, hat and armor are owned from the start.
            boughtMount = new bool[Data.mount.Length];
			boughtMount[0] = true;
			LoadArray(ref boughtMount, Data.mount);

			boughtSkins = new bool[Data.skins.Length];
			boughtSkins[0] = true;
			babyBoughtSkins = new bool[Data.skins.Length];
			babyBoughtSkins[0] = true;
			LoadArray(ref boughtSkins, Data.skins);
			LoadBabySkins(ref babyBoughtSkins, Data.skins);
			boughtHats = new bool[Data.hats.Length];
			boughtHats[0] = true;
			LoadArray(ref boughtHats, Data.hats);
			boughtArmor = new bool[Data.armor.Length];
			boughtArmor[0] = true;
			LoadArray(ref boughtArmor, Data.armor);

			// Every current index starts at 0, which is the item marked bought above.
			LoadCustomizationIndexes(0, 0, 0, 0);
		}

		public void Save() {
			firstLaunch = Data.firstLaunch;
            showTutorial = Data.showTutorial;
			SaveArray(ref boughtMount, Data.mount);
			SaveArray(ref boughtSkins, Data.skins);
			SaveArray(ref boughtHats, Data.hats);
			SaveBabySkins(ref babyBoughtSkins, Data.skins);
			SaveArray(ref boughtArmor, Data.armor);
			SaveCustomizationIndexes(Data.skinCurrentIndex, Data.hatCurrentIndex, Data.mountCurrentIndex, Data.armorCurrentIndex);
		}

		private void SaveCustomizationIndexes(int skin, int hat, int mount, int armor) {
			skinCurrentIndex = skin;
			hatCurrentIndex = hat;
			magicCurrentIndex = mount;
			spotsCurrentIndex = armor;
		}

		private void SaveArray(ref bool[] saveArray, CustomizationItem[] arrayToBeSaved) {
			// The array is rebuilt at the list's current length on each save, so a save written
			// now has one flag per item.
			saveArray = new bool[arrayToBeSaved.Length];
			for (int i = 0; i < arrayToBeSaved.Length; i++) {
				saveArray[i] = arrayToBeSaved[i].bought;
			}
		}

		private void SaveBabySkins(ref bool[] saveArray, Skin[] arrayToBeSaved) {
			saveArray = new bool[arrayToBeSaved.Length];
			for (int i = 0; i < arrayToBeSaved.Length; i++) {
				saveArray[i] = arrayToBeSaved[i].babyBought;
			}
		}

		private void LoadCustomizationIndexes(int skin, int hat, int mount, int armor) {
			Data.skinCurrentIndex = skin;
			Data.hatCurrentIndex = hat;
			Data.mountCurrentIndex = mount;
			Data.armorCurrentIndex = armor;
		}

		private void LoadArray(ref bool[] loadedArray, CustomizationItem[] arrayToLoadInfoInto) {
			for (int i = 0; i < arrayToLoadInfoInto.Length; i++) {
				// For example, a saved array of 3 flags and a list of 5 items gives items 3 and 4
				// as unbought.
				arrayToLoadInfoInto[i].bought = i < loadedArray.Length && loadedArray[i];
			}
		}
		private void LoadBabySkins(ref bool[] loadedArray, Skin[] arrayToLoadInfoInto) {
			for (int i = 0; i < arrayToLoadInfoInto.Length; i++) {
				arrayToLoadInfoInto[i].babyBought = i < loadedArray.Length && loadedArray[i];
			}
		}
	}
}
