/*
 * Returns the field configuration for an element, looked up by its id and group id.
 */
using Telviro.Interfaces.Common.CommonControls.Base;

namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm
{
	/// <summary>
	/// Konfiguracja elementów formularza
	/// </summary>
	public interface IFieldsFormConfiguration
	{
		IFieldConfiguration GetConfig(string i_sElementId, string i_sElementGroupId);
	}
}
