/*
 * Event args carrying a dictionary-code description request. The dictionary id and code are fixed
 * at construction. The description starts null, and whoever handles the request fills it in.
 */
using System;

namespace Telviro.Common.Components.ControlsBase
{
	/// <summary>
	/// Żądanie kontrolki o opis kodu słownika
	/// </summary>
	public class CDictionaryDescriptionLoaderEventArgs : EventArgs
	{
		public CDictionaryDescriptionLoaderEventArgs(string i_sDictionaryId, object i_oCode)
		{
			m_sDictionaryId = i_sDictionaryId;
			m_oCode = i_oCode;
		}

		public string p_sDictionaryId
		{
			get { return m_sDictionaryId; }
		}

		public object p_oCode
		{
			get { return m_oCode; }
		}

		public string p_sDescription
		{
			get { return m_sDescription; }
			set { m_sDescription = value; }
		}

		private readonly string m_sDictionaryId;
		private readonly object m_oCode;
		private string m_sDescription;
	}
}
