namespace XNA8DFramework.Animations
{
    /// <summary>
    /// A timer: an animation of nothing that only raises its end.
    /// </summary>
    public class VoidAnimation : Animation
    {
        public VoidAnimation(int duration)
            : base(duration, 0)
        {
        }
    }
}
