/// <summary>
/// Kinds of generic popup.
/// </summary>
public enum ePopUpType
{
	Notification,
	Desition,
	Warning
}
