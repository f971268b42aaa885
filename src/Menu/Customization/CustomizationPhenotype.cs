/*
 * A MonoBehaviour with no fields or methods of its own.
 */
using VallaTra.Data;
using VallaTra.Skills;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Menu.Customization {

	public class CustomizationPhenotype : MonoBehaviour {
	}

}
