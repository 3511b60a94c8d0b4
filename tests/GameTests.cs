using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void MenuCameraFlies300UnitsForwardInASecond()
    {
        Play.Begin("Start");
        Vector3 start = Camera.main.transform.position;
        Play.Frames(50);
        Assert.Equal(300, (Camera.main.transform.position - start).magnitude, 2);
        Assert.Equal(start.z + 300, Camera.main.transform.position.z, 2);
    }
}
