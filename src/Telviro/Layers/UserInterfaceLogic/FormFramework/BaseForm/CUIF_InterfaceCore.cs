using Telviro.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
	/// <summary>
	/// Obsługa zadania lub zdarzenia formularza
	/// </summary>
	public delegate CMessage DTaskHandler(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface);

	/// <summary>
	/// Interfejs użytkownika formularza - klasa pochodna implementuje interfejsy IUIF_* warstw formularza
	/// </summary>
	public abstract class CUIF_InterfaceCore : IUIF_InterfaceCore
	{
	}
}
