using Telviro.Interfaces.Common.Base.Utils;

namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm
{
	/// <summary>
	/// Interfejs użytkownika formularza widziany z warstwy logiki
	/// </summary>
	public interface IUIF_InterfaceCore
	{
	}

	/// <summary>
	/// Okno formularza
	/// </summary>
	public interface IUI_Form
	{
	}

	/// <summary>
	/// Parametry tworzenia formularza
	/// </summary>
	public interface ICommonFormParamsBase
	{
		IApplicationLogCore p_oApplicationLogCore { get; }
	}
}
