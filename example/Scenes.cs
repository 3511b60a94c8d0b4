// The scenes that the editor would hold, built in code in build order, with the inspector values
// set before Awake.
using UnityEngine;

public static class Scenes
{
    // Blank placeholders for the terrain tile prefabs, whose art this code does not hold.
    private static readonly Transform[] tiles = { Engine.Prefab("Tile1"), Engine.Prefab("Tile2"), Engine.Prefab("Tile3") };

    public static void Register()
    {
        Engine.AddScene("Start", Start);
        Engine.AddScene("Levels", AddMApplication);
        Engine.AddScene("Settings", AddMApplication);
        Engine.AddScene("Game", Game);
    }

    // The main menu's backdrop: a camera flying over the terrain; the ads start here.
    private static void Start()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 300, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<MainCameraMove>();
        Terrain();
        AdsManager ads = new GameObject("AdsManager").AddComponent<AdsManager>();
        ads.AdbuddizID = "example-publisher-key";
        ads.BannerAndroidID = "example-banner";
        ads.InterstitialAndroidID = "example-interstitial";
        AddMApplication();
    }

    // Every scene holds one; Levels and Settings hold only this, since their menus are not part
    // of this code.
    private static void AddMApplication()
    {
        new GameObject("MApplication").AddComponent<MApplication>();
    }

    private static void Terrain()
    {
        new GameObject("Level_Generator").AddComponent<Level_Generator>();
        new GameObject("cash_parts").AddComponent<cash_parts>().parts = tiles;
    }

    private static void Game()
    {
        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(0, 600, 0);
        player.AddComponent<Rigidbody>();
        PlayerControl control = player.AddComponent<PlayerControl>();
        Child(Child(player, "CameraPivot"), "Camera").AddComponent<Camera>();
        Child(player, "Rope");
        GameObject trup = Child(player, "death_trup");
        trup.SetActive(false);
        GameObject red = new GameObject("death_red");
        red.SetActive(false);
        control.death_red = red.transform;
        control.death_trup = trup.transform;

        GameObject panel = new GameObject("UserPanel");
        panel.AddComponent<DzJoystick>();
        // The knob's rest point, as a viewport point.
        Child(panel, "Stick").transform.localPosition = new Vector3(0.2f, 0.25f, 0);

        Terrain();
        new GameObject("GameMenu").AddComponent<GameMenu>();
        AddMApplication();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = Vector3.zero;
        return child;
    }
}
