// Loads the game's scene; it tells whether the device takes the high-resolution art.
public class SceneLoader
{
    public static bool _IsHires;
}
