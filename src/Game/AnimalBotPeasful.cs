namespace VallaTra.Game
{
    /// <summary>
    /// Wanders and pays the player no heed.
    /// </summary>
    public class AnimalBotPeasful : AnimalBotBase
    {
        protected override void Update()
        {
            base.Update();
            if (IsDead) return;

            Wander();
        }
    }
}
