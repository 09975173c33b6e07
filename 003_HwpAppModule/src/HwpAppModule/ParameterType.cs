namespace HwpAppModule
{
    // Which of the engine's global parameter sets a set stands for.
    public enum ParameterType
    {
        Brush,
        PenBrush,
        TextBrush,
        TextPenBrush
    }
}
