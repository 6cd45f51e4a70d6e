/// <summary>
/// Shared callback signatures: no argument, one int, and two ints (current value, change).
/// </summary>
public static class CommonDelegate
{
	public delegate void DelegateVoid_Void();

	public delegate void DelegateVoid_Int(int value);

	public delegate void DelegateVoid_Int_Int(int value, int change);
}
