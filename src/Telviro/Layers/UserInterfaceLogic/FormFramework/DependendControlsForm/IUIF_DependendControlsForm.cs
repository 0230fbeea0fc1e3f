/*
 * Contract for forms with dependent controls: dependency cleanup for an action, and the form's XML
 * configuration.
 */
using System.Xml;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DependendControlsForm
{
	public interface IUIF_DependendControlsForm
	{
		void DependencyCleanup( CUIF_ActionParams i_oActionParams );
		XmlDocument GetXmlFormConfiguration();
	}
}
