namespace Telviro.Common.Components.Messages
{
	/// <summary>
	/// Komunikat zwracany przez obsługę zadania lub zdarzenia - null oznacza brak komunikatu
	/// </summary>
	public class CMessage
	{
	}
}
