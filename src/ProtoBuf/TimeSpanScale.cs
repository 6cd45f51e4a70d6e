namespace ProtoBuf
{
	/// <summary>
	/// Time units for serialized time spans, plus a separate MinMax value of 15.
	/// </summary>
	internal enum TimeSpanScale
	{
		Days,
		Hours,
		Minutes,
		Seconds,
		Milliseconds,
		Ticks,
		MinMax = 15
	}
}
