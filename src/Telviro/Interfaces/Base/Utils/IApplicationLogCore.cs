namespace Telviro.Interfaces.Common.Base.Utils
{
	/// <summary>
	/// Log aplikacji - dostarcza go aplikacja
	/// </summary>
	public interface IApplicationLogCore
	{
		void LogError(string i_sLayer, string i_sModule, string i_sMessage);
	}
}
