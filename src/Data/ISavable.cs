namespace VallaTra.Data
{
    /// <summary>
    /// A serializable snapshot of one part of the game data. Save copies the live data into it,
    /// Load copies it back, and LoadDefault sets the live data for a first start.
    /// </summary>
    public interface ISavable
    {
        void Load();
        void LoadDefault();
        void Save();
    }
}
