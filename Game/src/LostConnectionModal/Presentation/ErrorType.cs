/*
 * The errors the error modal tells of; each lowercased name is a translation key.
 */
namespace LostConnectionModal.Presentation
{
	public enum ErrorType
	{
		INTERNET_ERROR,
		GAME_LEFT_ERROR
	}
}
