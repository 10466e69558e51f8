// The jobs, played on the example's scene; one class, as the stand-in's state is shared.
using UnityEngine;
using Xunit;

public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test reloads the scene; Frame clears pressed
    /// buttons, but axes set by an earlier test would carry over.
    /// </summary>
    public JobTests()
    {
        Input.axes.Clear();
        Program.Open();
    }

    static void Play(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    static Rigidbody2D Body(string name) => GameObject.Find(name).GetComponent<Rigidbody2D>();

    /// <summary>
    /// Rounds the distance between the points to three decimals, so it passes only when they lie
    /// within about 0.0005 of each other.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual) => Assert.Equal(0, (expected - actual).magnitude, 3);

    [Fact]
    public void CameraFollowsTheLivingPlayersAndResetBringsBackTheFallen()
    {
        // Red, 400 units out, is expected to drop out of the camera's average from the second
        // frame, and Reset to return it to its start at (-1, 1).
        Body("Red").transform.position = new Vector3(400, 0, 0);
        Play(1);
        Assert.Equal(10, ((Vector2)At("Main Camera")).magnitude, 4);
        Play(1);
        Near((At("Blue") + At("Green") + At("Yellow")) / 3, At("Main Camera"));
        Input.pressed.Add("Reset");
        Play(1);
        Assert.Equal(new Vector3(-1, 1, 0), At("Red"));
    }

    [Fact]
    public void TheCursorStandsAtTheMouseAndTrianglesPointAtItOrAlongTheRightStick()
    {
        Input.mousePosition = new Vector3(1500, 700, 0);
        Input.axes["RStickY2"] = 1;
        Play(1);
        Assert.False(Cursor.visible || Cursor.lockState != CursorLockMode.Confined);
        Near(new Vector2(5, 160 / 108f), At("Cursor") - At("Main Camera"));
        Vector2 aim = At("Cursor") - At("Blue");
        Near(aim * (1 / aim.magnitude), At("Blue Triangle") - At("Blue"));
        // With RStickY2 at 1, Red's triangle is expected one unit straight below Red, the stick's
        // y reading opposite to world y.
        Near(new Vector2(0, -1), At("Red Triangle") - At("Red"));
    }

    [Fact]
    public void RollPushesAndSpinsWhileTheSpinIsUnder500()
    {
        var green = Body("Green");
        green.transform.position = new Vector3(0, 20, 0);
        green.angularVelocity = -499.9f;
        Input.axes["Horizontal3"] = 1;
        Play(2);
        Assert.Equal(10 / 60f, green.velocity.x, 4);
        Assert.Equal(-499.9f - 10 / 60f, green.angularVelocity, 3);
    }

    [Fact]
    public void JumpThrowsUpFromTheGroundAndOnceMoreInTheAir()
    {
        var red = Body("Red");
        foreach (var (frames, jumps) in new[] { (40, true), (20, true), (0, false), (200, true) })
        {
            Play(frames);
            float before = red.velocity.y;
            Input.pressed.Add("Jump2");
            Play(1);
            // Without a jump, one frame with no drag only takes 9.81 / 60 from the y velocity, as
            // Physics applies gravity.
            Assert.Equal(jumps ? 8 : before - 9.81f / 60, red.velocity.y, 3);
        }
    }

    [Fact]
    public void DashThrowsTowardTheTriangleThenOnceUntilItLands()
    {
        var yellow = Body("Yellow");
        // RStickY4 at -1 is expected to aim the dash upward; Dash4 rises from 0.2 to 1 only after
        // 40 frames on the ground.
        Input.axes["RStickY4"] = -1;
        Input.axes["Dash4"] = 0.2f;
        Play(40);
        Input.axes["Dash4"] = 1;
        Play(1);
        Assert.InRange(yellow.velocity.y, 35, 35.4f);
        Assert.Equal(5, yellow.drag);
        Play(31);
        Assert.Equal(0, yellow.drag);
        yellow.transform.position = new Vector3(3, 20, 0);
        // Dash4 stays at 1, so falling after 60 frames shows no second dash in the air, and rising
        // above 2 later shows one after landing.
        Play(60);
        Assert.True(yellow.velocity.y < 0);
        Play(100);
        Assert.True(yellow.transform.position.y > 2);
    }

    [Fact]
    public void AFastHitPushesApartShakesTheCameraAndGibsTheOneHit()
    {
        // The screen centre maps onto the camera's own position, so any gap between camera and
        // cursor is shake.
        Input.mousePosition = new Vector3(960, 540, 0);
        Play(40);
        // With radius 0.5 each, Blue starts 0.5 short of Red and closes about 0.33 a frame at 20
        // units a second, so the circles meet in the second frame.
        Body("Blue").transform.position = At("Red") - new Vector3(1.5f, 0, 0);
        Body("Blue").velocity = new Vector2(20, 0);
        Play(2);
        var shake = Camera.main.GetComponent<CameraShake>();
        var gibs = GameObject.Find("Gibs(Clone)").GetComponent<ParticleSystem>();
        Assert.InRange(Body("Red").velocity.x - Body("Blue").velocity.x, 10, 20);
        Assert.Equal(0.4f - 1 / 60f, shake.shakeIntesity, 3);
        Assert.InRange(((Vector2)(At("Main Camera") - At("Cursor"))).magnitude, 0.001f, 0.6f);
        Assert.Equal(Color.red, gibs.startColor);
        Assert.Equal(Body("Red").velocity.magnitude * 100 - 5000 / 60f, gibs.emissionRate, 1);
        Play(30);
        Assert.Null(gibs.transform.parent);
        Near(At("Cursor"), At("Main Camera"));
    }

    [Fact]
    public void GroundSparksFollowTheSpeedAndStopWhenLetGoOrAfterASecond()
    {
        var blue = Body("Blue");
        ParticleSystem Sparks() => Engine.objects.Find(g => g.transform.parent == blue.transform)?.GetComponent<ParticleSystem>();
        for (int frame = 0; frame < 30; frame++)
        {
            float speed = blue.velocity.magnitude, startSpeed = Sparks() ? speed : 10 * speed;
            Play(1);
            if (Sparks()) Assert.Equal(new Vector2(100 * speed, startSpeed), new Vector2(Sparks().emissionRate, Sparks().startSpeed));
        }
        var sparks = Sparks();
        Input.pressed.Add("Jump1");
        Play(2);
        Assert.Equal(0, sparks.emissionRate);
        Play(61);
        Assert.False(sparks);
        Play(180);
        Assert.Equal(0, Sparks().emissionRate);
    }
}
