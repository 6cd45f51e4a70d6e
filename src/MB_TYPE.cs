/// <summary>
/// Selects a message box style: none, OK, OK and cancel, or one of two text variants.
/// </summary>
public enum MB_TYPE
{
	MB_NULL,
	MB_OK,
	MB_OKCANCEL,
	MB_SCALE_TEXT,
	MB_POSITION_TEXT
}
