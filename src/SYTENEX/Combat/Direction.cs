namespace SYTENEX.Combat
{
    /// <summary>
    /// Facing values as IMovement takes them: ints, so they pass straight to SetDirection and
    /// compare with IMovement.Direction.
    /// </summary>
    public static class Direction
    {
        public const int LEFT = -1;
        public const int RIGHT = 1;
    }
}
