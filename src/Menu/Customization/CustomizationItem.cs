/*
 * Serializable shop items: every item carries a price and a bought flag, skins add a separate
 * baby-bought flag and preview art, and dresses add a material and a prefab.
 */
using System;
using UnityEngine;
namespace VallaTra.Menu.Customization {
    [Serializable]
    public abstract class CustomizationItem {
        public bool bought;
        public int price;
    }

    [Serializable]
    public class Skin : CustomizationItem {
        public bool babyBought;
        public Texture2D playerSkin;
        public Sprite skinSpriteMale;
        public Sprite skinSpriteFemale;
    }

    [Serializable]
    public class Dress : CustomizationItem {
        public string dressName;
        public Material material;
        public GameObject obj;
    }


}
