// Stand-in for the Unity components and assets that the project calls. Nothing is drawn: the texts,
// colours and textures are kept for whoever reads the screen.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        public Texture2D mainTexture;
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Camera
    {
        public static Camera main = new Camera();

        // Width over height: 9:16 by default, a portrait phone.
        public float aspect = 9f / 16f;
    }
}
