/*
 * Tutorial control buttons: jump, dash, attack, darts and skill.
 */
namespace SYTENEX.Tutorial
{
    public enum ButtonControl
    {
        Jump,
        Dash,
        Attack,
        Darts,
        Skill
    }
}
