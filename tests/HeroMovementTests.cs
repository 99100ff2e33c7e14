using SYTENEX.Combat;
using UnityEngine;
using Xunit;

/// <summary>
/// J5: the hero, driven by the keyboard through InputManager, walks, jumps and lands.
/// </summary>
public class HeroMovementTests : EngineTest
{
    private readonly HeroComponentManager hero;

    public HeroMovementTests()
    {
        CombatFixtures.MakeGround();
        InputManager input = CombatFixtures.MakeInput();
        hero = CombatFixtures.MakeHero(Vector3.zero, input, 1000f, 100f, typeof(HeroDefaultMeleeAttack));
    }

    [Fact]
    public void HeroGoesIdleMoveJumpAndFallsBackToIdle()
    {
        // The intro ends at once (no clip), so the hero stands idle on the ground.
        Host.Run(0.1f);
        Assert.Equal(StateMachine.idle, CombatFixtures.CurrentState(hero));
        Assert.False(hero.CharacterMovement.IsInTheAir);

        // D walks right at the walk speed.
        Host.SetKey(KeyCode.D, true);
        Host.Run(0.5f);
        Assert.Equal(StateMachine.move, CombatFixtures.CurrentState(hero));
        Assert.Equal(1, hero.CharacterMovement.Direction);
        Assert.Equal(hero.CharacterMovement.WalkSpeed, hero.CharacterMovement.HorizontalVelocity, 3);
        float walked = hero.Transform.position.x;
        Assert.InRange(walked, 2f, 3.5f);

        // J jumps; D released in the air keeps the run going until the landing.
        CombatFixtures.Press(KeyCode.J);
        Host.SetKey(KeyCode.D, false);
        Host.Run(0.2f);
        Assert.Equal(StateMachine.jump, CombatFixtures.CurrentState(hero));
        Assert.True(hero.CharacterMovement.IsInTheAir);
        Assert.True(hero.Transform.position.y > 1f);

        // Past the top it falls, then lands and stands still.
        Host.Run(0.5f);
        Assert.Equal(StateMachine.jumpFall, CombatFixtures.CurrentState(hero));
        Host.Run(1f);
        Assert.Equal(StateMachine.idle, CombatFixtures.CurrentState(hero));
        Assert.False(hero.CharacterMovement.IsInTheAir);
        Assert.Equal(0f, hero.Transform.position.y, 2);
        Assert.Equal(0f, hero.CharacterMovement.HorizontalVelocity);
        Assert.True(hero.Transform.position.x > walked);
        CombatFixtures.AssertNoException();
    }

    [Fact]
    public void LeftKeyTurnsTheHeroAndReleasingItStops()
    {
        Host.Run(0.1f);

        Host.SetKey(KeyCode.A, true);
        Host.Run(0.3f);
        Assert.Equal(StateMachine.move, CombatFixtures.CurrentState(hero));
        Assert.Equal(Direction.LEFT, hero.CharacterMovement.Direction);
        Assert.True(hero.Transform.position.x < -1f);

        Host.SetKey(KeyCode.A, false);
        Host.Run(0.1f);
        Assert.Equal(StateMachine.idle, CombatFixtures.CurrentState(hero));
        Assert.Equal(0f, hero.CharacterMovement.HorizontalVelocity);
    }
}
