/*
 * Per-field parameter store. Each typed getter returns a bool alongside an out value for the
 * requested id.
 */
using System;

namespace Telviro.Interfaces.Common.CommonControls.Base
{
	/// <summary>
	/// Konfiguracja pojedynczego pola formularza
	/// </summary>
	public interface IFieldConfiguration
	{
		void AddFieldParam(string i_sId, object i_oValue);
		bool GetBool(string i_sId, out bool o_bValue);
		bool GetInt(string i_sId, out int o_nValue);
		bool GetShort(string i_sId, out short o_nValue);
		bool GetString(string i_sId, out string o_sValue);
		bool GetDateTime(string i_sId, out DateTime o_tmValue);
		bool GetObject(string i_sId, out object o_oValue);
	}
}
