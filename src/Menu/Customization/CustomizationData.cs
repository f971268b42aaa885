/*
 * Asset holding customization state: first-launch and tutorial flags, item lists for skins,
 * mounts, hats and armor, and the chosen index into each list.
 */
using UnityEngine;

namespace VallaTra.Menu.Customization
{
	[CreateAssetMenu(fileName = "Customization Data", menuName = "Data/Customization Data", order = 2)]
	public class CustomizationData : ScriptableObject
	{
        public bool firstLaunch;
        public bool showTutorial;
        public Skin[] skins;
        public Dress[] mount;
        public Dress[] hats;
        public Dress[] armor;
        public int skinCurrentIndex;
        public int hatCurrentIndex;
        public int mountCurrentIndex;
        public int armorCurrentIndex;
	}
}
