/*
 * A RaceQuest that also sets the player Animal's SwimKostil flag to false after the base race
 * setup.
 */
using VallaTra.Game;
using MalbersAnimations;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class RaceSwimQuest : RaceQuest
    {
        protected override void Initialize()
        {
            base.Initialize();
            GameState.instance.player.GetComponent<Animal>().SwimKostil = false;
        }
    }
}
