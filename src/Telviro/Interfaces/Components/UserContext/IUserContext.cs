namespace Telviro.Interfaces.Common.Components.UserContext
{
	/// <summary>
	/// Kontekst operatora
	/// </summary>
	public interface IUserContext
	{
	}
}
