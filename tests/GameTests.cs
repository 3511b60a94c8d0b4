/*
 * Plays the example's scenes frame by frame and checks the menu camera, the on-screen stick,
 * turning and pitching, the grapple rope, deaths, respawning and the square of tiles that follows
 * the camera. Each test starts through Play.Begin, so nothing carries over between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    private static PlayerControl Player() { return Object.FindObjectOfType<PlayerControl>(); }
    private static DzJoystick Stick() { return Object.FindObjectOfType<DzJoystick>(); }
    private static List<Transform> Tiles() { return Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name.StartsWith("Tile")).ToList(); }

    // The 169 tiles cover the 13 x 13 square around the tile (x, z), none doubled.
    private static void AssertSquareAround(int x, int z)
    {
        // A tile's cell is its position divided by 1000 and rounded, so x = 5999 gives cell 6.
        List<(int, int)> cells = Tiles().Select(t => ((int)Math.Round(t.position.x / 1000), (int)Math.Round(t.position.z / 1000))).ToList();
        // 169 distinct cells, each within 6 of the centre on both axes, can only be the full 13 x
        // 13 square.
        Assert.Equal(169, cells.Distinct().Count());
        Assert.All(cells, c => Assert.True(Math.Abs(c.Item1 - x) <= 6 && Math.Abs(c.Item2 - z) <= 6, c.ToString()));
    }

    [Fact]
    public void MenuCameraFlies300UnitsForwardInASecond()
    {
        Play.Begin("Start");
        Vector3 start = Camera.main.transform.position;
        Play.Frames(50);
        Assert.Equal(300, (Camera.main.transform.position - start).magnitude, 2);
        Assert.Equal(start.z + 300, Camera.main.transform.position.z, 2);
    }

    [Fact]
    public void KeyboardAxisPutsTheKnobAtTheRadius()
    {
        Play.Begin("Game");
        Input.SetAxis("Horizontal", 1);
        Play.Frames(1);
        Assert.Equal(1, Stick().GetHorizontalAxis(), 3);
        // The knob's x is in viewport units: its offset from the rest x 0.2, times the 800-pixel
        // width, gives the 100-pixel radius.
        Assert.Equal(100, (Stick().transform.FindChild("Stick").position.x - 0.2f) * 800, 2);
        Input.SetAxis("Horizontal", 0);
        Play.Frames(1);
        Assert.Equal(0, Stick().GetHorizontalAxis(), 3);
    }

    [Fact]
    public void TouchClaimsTheStickWithinTwiceTheRadiusAndIsClamped()
    {
        // The rest point is the viewport point (0.2, 0.25): pixel (160, 120); the radius is 100.
        Play.Begin("Game");
        // 370 is 210 pixels from the rest point, past twice the radius, so this touch is ignored.
        Input.SetTouch(1, new Vector2(370, 120));
        Play.Frames(1);
        Assert.Equal(0, Stick().GetHorizontalAxis(), 3);
        // 350 is 190 away, within 200, so the stick takes this touch, and the offset clamped to
        // the radius reads as axis 1.
        Input.SetTouch(2, new Vector2(350, 120));
        Play.Frames(1);
        Assert.Equal(1, Stick().GetHorizontalAxis(), 3);
        Input.SetTouch(2, new Vector2(160, 170));
        Play.Frames(1);
        Assert.Equal(0, Stick().GetHorizontalAxis(), 3);
        Assert.Equal(0.5, Stick().GetVerticalAxis(), 3);
        Input.Lift(2);
        Play.Frames(1);
        Assert.Equal(0, Stick().GetVerticalAxis(), 3);
    }

    [Fact]
    public void StickTurnsThePlayerAndPitchesTheCamera()
    {
        Play.Begin("Game");
        Input.SetAxis("Horizontal", 1);
        // With the one-frame lag, 46 frames give 45 turning frames and a heading of 45 degrees
        // from +z.
        Play.Frames(46);
        Vector3 heading = Player().transform.forward;
        Assert.Equal(45, Math.Atan2(heading.x, heading.z) * 180 / Math.PI, 0);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 1);
        Play.Frames(31);
        // Child 0 pitches 30 degrees, so its forward rises by sin 30° = 0.5.
        Assert.Equal(Math.Sin(Math.PI / 6), Player().transform.GetChild(0).forward.y, 2);
    }

    [Fact]
    public void GrappleHooksTheGroundOnlyWhenLookingDown()
    {
        Play.Begin("Game");
        Play.Frames(1);
        Input.Press(KeyCode.Space);
        Play.Frames(2);
        Transform rope = Player().transform.GetChild(1);
        Assert.Equal(1, rope.localScale.z);

        Input.SetAxis("Vertical", -1);
        Play.Frames(45);
        Input.SetAxis("Vertical", 0);
        // The stick lags a frame, so this press sees 45 degrees. Pressed and released in frames
        // that run no physics step: the key events still count.
        Input.Press(KeyCode.Space);
        Engine.Frame(0);
        float height = Player().transform.position.y;
        Play.Frames(1);
        Assert.Equal(height * Math.Sqrt(2), rope.localScale.z, 0);
        Play.Frames(100);
        Rigidbody body = Player().GetComponent<Rigidbody>();
        Assert.True(body.velocity.z > 10);
        // Capped to 200 before the physics step, which adds the pull and gravity of one step.
        body.velocity = new Vector3(0, 0, 500);
        Play.Frames(1);
        Assert.InRange(body.velocity.magnitude, 199, 201);
        Input.Release(KeyCode.Space);
        Engine.Frame(0);
        Play.Frames(1);
        Assert.Equal(1, rope.localScale.z);
    }

    [Fact]
    public void OnlyAnImpactFasterThan100Kills()
    {
        foreach (float speed in new[] { 99f, 101f })
        {
            Play.Begin("Game");
            Play.Frames(1);
            Player().transform.position = new Vector3(0, 1, 0);
            Player().GetComponent<Rigidbody>().velocity = new Vector3(0, -speed, 0);
            Play.Frames(1);
            Assert.Equal(speed > 100, Player().death_red.gameObject.activeSelf);
            Assert.Equal(speed < 100, GameObject.Find("UserPanel") != null);
        }
    }

    [Fact]
    public void FallingToDeathShowsTheOverlayThenStartsANewRun()
    {
        Play.Begin("Game");
        PlayerControl player = Player();
        Transform trup = player.death_trup;
        while (!player.death_red.gameObject.activeSelf)
            Play.Frames(1);
        Assert.True(trup.gameObject.activeSelf);
        Assert.Null(GameObject.Find("UserPanel"));
        Vector3 fell = trup.position;
        // One frame after the death a new player replaces the old at (0, 600, 0) and death_trup is
        // destroyed, so its Unity bool is false.
        Play.Frames(1);
        Assert.NotSame(player, Player());
        Assert.False(trup);
        Assert.Equal(new Vector3(0, 600, 0), Player().transform.position);
        Assert.False(Player().death_red.gameObject.activeSelf);
        Assert.Equal(0, fell.y);
    }

    [Fact]
    public void MenuFlightMovesTheFarRowToTheOppositeEdge()
    {
        Play.Begin("Start");
        Play.Frames(200);
        // At the 6 units a frame measured above, 200 frames carry the camera 1200 units along z,
        // so the square centres on cell (0, 1).
        AssertSquareAround(0, 1);
    }

    [Fact]
    public void ColumnAndDiagonalCornerMoveToTheOppositeEdge()
    {
        Play.Begin("Start");
        Transform camera = Camera.main.transform;
        // Disabling MainCameraMove keeps the camera where it is put: first one column across, then
        // a shift on both axes.
        camera.GetComponent<MainCameraMove>().enabled = false;
        camera.position = new Vector3(1000, 300, 0);
        Play.Frames(100);
        AssertSquareAround(1, 0);
        camera.position = new Vector3(0, 300, -1000);
        Play.Frames(150);
        AssertSquareAround(0, -1);
    }

    [Fact]
    public void ReloadKeepsOneCashPartsAndTheSameTiles()
    {
        Play.Begin("Start");
        Play.Frames(100);
        HashSet<int> tiles = Tiles().Select(t => t.GetInstanceID()).ToHashSet();
        cash_parts kept = Object.FindObjectOfType<cash_parts>();
        Play.Load("Game");
        Play.Frames(1);
        // The single cash_parts survives the load, the generator's stocks are its parts list, and
        // the same tile objects are re-laid around (0, 0).
        Assert.Same(kept, Assert.Single(Object.FindObjectsOfType<cash_parts>()));
        Assert.Same(kept.parts, Object.FindObjectOfType<Level_Generator>().stocks);
        Assert.True(tiles.SetEquals(Tiles().Select(t => t.GetInstanceID())));
        AssertSquareAround(0, 0);
    }
}
