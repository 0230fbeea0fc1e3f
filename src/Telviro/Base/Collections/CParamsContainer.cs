/*
 * Stores named parameters in a Hashtable, optionally with case-insensitive keys and a synchronized
 * wrapper.
 */
using System;
using System.Collections;

namespace Telviro.Common.Base.Collections
{
	/// <summary>
	/// Kontener nazwanych parametrów
	/// </summary>
	public class CParamsContainer
	{
		public CParamsContainer(int i_nCapacity, bool i_bIgnoreCase, bool i_bSynchronized)
		{
			// OrdinalIgnoreCase makes "Id" and "ID" the same key when ignore-case is on.
			Hashtable htParams = i_bIgnoreCase ? new Hashtable(i_nCapacity, StringComparer.OrdinalIgnoreCase) : new Hashtable(i_nCapacity);
			m_htParams = i_bSynchronized ? Hashtable.Synchronized(htParams) : htParams;
		}

		public void SetParam(string i_sId, object i_oValue)
		{
			// Setting an existing id replaces its value; no duplicate is kept.
			m_htParams[i_sId] = i_oValue;
		}

		public bool GetParam(string i_sId, out object o_oValue)
		{
			// The key check comes first, so a stored null returns true with a null value, while a
			// missing id returns false.
			if (!m_htParams.ContainsKey(i_sId))
			{
				o_oValue = null;
				return false;
			}

			o_oValue = m_htParams[i_sId];
			return true;
		}

		private readonly Hashtable m_htParams;
	}
}
