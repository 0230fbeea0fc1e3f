using System.Xml;

namespace Telviro.Common.Base.Utils
{
	/// <summary>
	/// Konfiguracja XML formularza
	/// </summary>
	public class CXMLConfigEx : XmlDocument
	{
	}
}
