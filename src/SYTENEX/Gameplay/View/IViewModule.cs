namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// A panel of the HUD or of the mission info that its owner switches on and off; a module that
    /// does not reorder itself leaves SetSiblingIndex empty.
    /// </summary>
    public interface IViewModule
    {
        void EnableView(bool isEnable);

        void SetSiblingIndex(int index);
    }
}
