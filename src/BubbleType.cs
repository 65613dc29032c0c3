/// <summary>
/// Lists seven bubble kinds, numbered 0 to 6 in declaration order; a default BubbleType is Color1.
/// </summary>
public enum BubbleType {
    Color1,
    Color2,
    Color3,
    Death,
    Bomb,
    Painter,
    Time,
}
