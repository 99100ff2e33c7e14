namespace SYTENEX.Combat
{
    /// <summary>
    /// The effects the dash states switch on and off.
    /// </summary>
    public interface IEffectController
    {
        void EnableGhostShadow(bool isEnable);
        void ShowFxDash();
    }
}
