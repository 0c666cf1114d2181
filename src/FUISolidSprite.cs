// A sprite of one solid colour.
public class FUISolidSprite : FUISpriteBase
{
}
