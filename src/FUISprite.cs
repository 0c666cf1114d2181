// A sprite drawn from the atlas.
public class FUISprite : FUISpriteBase
{
}
