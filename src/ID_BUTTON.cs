/// <summary>
/// Identifies which dialog button was pressed, numbered from 1, so 0 matches no button.
/// </summary>
public enum ID_BUTTON
{
	ID_OK = 1,
	ID_CANCEL,
	ID_MIDDLE,
	ID_CANCEL_RIGHTTOP
}
