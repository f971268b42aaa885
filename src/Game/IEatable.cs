namespace VallaTra.Game
{
    /// <summary>
    /// Food the food controller can eat; Eaten is called once it has been counted.
    /// </summary>
    public interface IEatable
    {
        void Eaten();
    }
}
