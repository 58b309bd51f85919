/// <summary>
/// Global switch fixed off: IsFeedbackEnabled always returns false.
/// </summary>
public static class FeedbackSwitch
{
    public static bool IsFeedbackEnabled => false;
}
