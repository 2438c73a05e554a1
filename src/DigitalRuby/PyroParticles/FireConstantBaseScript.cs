namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// A fire effect that burns until it is stopped.
    /// </summary>
    public class FireConstantBaseScript : FireBaseScript
    {
        protected virtual void Awake()
        {
            Duration = float.MaxValue;
        }
    }
}
