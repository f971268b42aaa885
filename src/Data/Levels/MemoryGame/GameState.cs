namespace VallaTra.Data.Levels.MemoryGame
{
    /// <summary>
    /// State of the memory game; GameController starts in MEMORY.
    /// </summary>
    public enum GameState
    {
        MEMORY
    }
}
