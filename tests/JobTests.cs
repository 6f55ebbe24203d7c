/*
 * Drives the scene through Play and checks the status lines it returns. xUnit builds a new
 * instance for each test and the constructor calls Scene, so each test starts at the spawn with
 * fresh component and coroutine lists.
 */
using Xunit;
using static Program;

public class JobTests {
    public JobTests() => Scene();

    // a tank up to each next ledge
    string Climb(int ledges) {
        var line = "";
        // Each round holds Jump for 40 frames, then runs 200 frames without input. Only the last
        // round's line is returned, and it is empty when ledges is zero.
        for (; ledges > 0; ledges--) {
            Play("40 Jump");
            line = Play("200");
        }
        return line;
    }

    [Fact]
    public void StartFillsTheTankAndFadesTheAlert() {
        Assert.Equal("x 0.68 y -4.00 | Fuel 100% | normal facing left | jet off | camera y 0.5 crater | alert \"Escape The Crater\" 0.04", Play("1"));
        Assert.EndsWith("\"Escape The Crater\" 1.02", Play("249"));
        Assert.EndsWith("\"\" -0.02", Play("60"));
    }

    [Fact]
    public void JumpThrustsWhileFuelLasts() {
        Assert.Contains("y -3.93 | Fuel 75% | thrust facing left | jet on", Play("10 Jump"));
        Assert.Contains("jet off", Play("1"));
        Assert.Contains("Fuel 0% | normal facing left | jet off", Play("31 Jump"));
        Assert.Contains("y 2.00 | Fuel 0%", Play("100 Jump"));
    }

    [Fact]
    public void HorizontalSteersAfterTenStepsInTheAir() {
        Play("25 Jump Right");
        Assert.Equal(0.68f, controls.transform.position.x);
        Assert.Matches("^x 0.77 .* facing right", Play("15 Jump Right"));
    }

    [Fact]
    public void FlatGroundRefuelsThirtyStepsAfterTheLastBoost() {
        Play("4 Jump");
        // Ten boosting frames left 75% and four leave 90%, so each boosting frame costs 2.5%.
        // Refuelling then adds 2.5% a frame from the 31st frame after the last boost.
        Assert.Contains("Fuel 90%", Play("30"));
        Assert.Contains("Fuel 92.5%", Play("1"));
        Assert.Contains("Fuel 100%", Play("100"));
    }

    [Fact]
    public void TheSlopeMakesARagdollUntilFlatGround() {
        Play("20 Jump Right");
        Play("77 Right");
        Assert.Contains("Fuel 50% | ragdoll", Play("3 Jump"));
        Assert.Contains("normal", Play("50"));
    }

    [Fact]
    public void TheCameraMovesByScreensAndShowsSkyAtTheTop() {
        Climb(1);
        Play("40 Jump");
        // Camera y steps from 0.5 to 12.5 as the player rises between y 6.47 and 6.71. After 24
        // ledges it sits at 144.5, twelve steps of 12, and shows sky.
        Assert.Matches("y 6.47 .* camera y 0.5 crater", Play("2"));
        Assert.Matches("y 6.71 .* camera y 12.5 crater", Play("1"));
        Assert.Contains("camera y 144.5 sky", Climb(23));
    }

    [Fact]
    public void TheTopLedgeWinsAndTurnsInputOff() {
        Climb(23);
        Assert.Contains("\"Made It\"", Play("50 Jump"));
        Assert.Contains("Fuel 0% | normal facing left | jet off | camera y 144.5 sky | alert \"\"", Play("346 Jump Right"));
        Assert.Contains("\"Press Esc To Go Back\"", Play("3"));
    }

    [Fact]
    public void EscapeResetsToTheSpawnWithAFullTank() {
        // The 24th ledge has its top at 6 * 24 - 4 = 140. Two frames with Esc then return the
        // player to the spawn with a full tank.
        Climb(24);
        Assert.Matches("^x 0.68 y -4.00 \\| Fuel 100% .* \"Escape The Crater\"", Play("2 Esc"));
        Assert.Contains("jet on | camera y 0.5 crater", Play("15 Jump"));
        Assert.Contains("\"Made It\"", Climb(24));
    }
}
