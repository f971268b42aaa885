using VallaTra.Data.Levels;

namespace VallaTra.Family
{
    /// <summary>
    /// The player's consort: a companion that follows the player and fights, with the stats its
    /// SkillUpgrade sets.
    /// </summary>
    public class ConsortFamily : QuestBotFollower
    {
    }
}
