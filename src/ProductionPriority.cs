/// <summary>
/// Named integer priority levels spread from -500 to 500 around a zero default.
/// </summary>
public static class ProductionPriority {
	public const int Last = -500;
	public const int Low = -100;
	public const int Default = 0;
	public const int High = 100;
	public const int First = 500;
}
