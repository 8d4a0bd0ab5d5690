namespace com.bribevex.SDK
{
    /// <summary>
    /// TweenBase的动画类型
    /// </summary>
    public enum ActingType
    {
        /// <summary>
        /// Names the property a tween animates. UI effect controllers look up their tweens by this
        /// value.
        /// </summary>
        Position,
        RectPosition,
        LineRendererStartPosition,
        LineRendererEndPosition,
        Scale,
        Rotation,
        Color,
        Alpha,
        ImageFill,
        ImageTiled,
        TextNumber,
    }
}
