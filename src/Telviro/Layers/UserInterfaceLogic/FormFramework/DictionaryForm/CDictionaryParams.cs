/*
 * Carries the parameter values for refreshing a dictionary: core data copied from another
 * dictionary object, the query, and a table of named values. AddParam and SetParam update the
 * table under a lock, enumeration yields its DictionaryEntry pairs, and GetParamsString flattens
 * the values into one string.
 */
using System;
using System.Collections;
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.CommonControls.Base;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm
{
	/// <summary>
	/// Parametry do odświeżenia słownika
	/// </summary>
	public class CDictionaryParams : CDictionaryDataCore, IEnumerable
	{
		public CDictionaryParams(IDictionaryDataCore i_oCoreData, string i_sQuery) : base(i_oCoreData)
		{
			m_sQuery = i_sQuery;
		}

		public IEnumerator GetEnumerator()
		{
			return m_htParams.GetEnumerator();
		}

		public string p_sQuery
		{
			get { return m_sQuery; }
		}

		public void AddParam(string i_sParamId, object i_oValue)
		{
			lock (m_oLockObject)
			{
				CUfxAssert.StringNotEmpty(i_sParamId);
				bool bOldParameterExist = m_htParams.ContainsKey(i_sParamId);
				// Should the assertion return, an existing value is overwritten rather than
				// rejected.
				CUfxAssert.Assert(bOldParameterExist == false, "Dodawany parametr już istnieje - zostanie naspisany - ParamId({0})", i_sParamId);

				if (bOldParameterExist == true)
				{
					m_htParams[i_sParamId] = i_oValue;
				}
				else
				{
					m_htParams.Add(i_sParamId, i_oValue);
				}
			}
		}

		public void SetParam(string i_sParamId, object i_oValue)
		{
			lock (m_oLockObject)
			{
				CUfxAssert.StringNotEmpty(i_sParamId);
				bool bOldParameterExist = m_htParams.ContainsKey(i_sParamId);
				// Unlike AddParam, a missing id adds nothing; the value is set only when the key
				// already exists.
				CUfxAssert.Assert(bOldParameterExist == true, "Zmieniany parametr nie istnieje - zostanie zignorowany - ParamId({0})", i_sParamId);

				if (bOldParameterExist == true)
				{
					m_htParams[i_sParamId] = i_oValue;
				}
			}
		}

		/// <summary>
		/// Returns null for no parameters; otherwise each value's text followed by "_", in the
		/// table's enumeration order, with null values adding only the separator, e.g. values 5 and
		/// null give "5__" or "_5_" depending on that order.
		/// </summary>
		internal string GetParamsString()
		{
			if ( m_htParams.Count == 0 )
			{
				return null;
			}

			System.Text.StringBuilder oSB = new System.Text.StringBuilder( 500 );
			foreach ( Object oValue in m_htParams.Values )
			{
				if ( oValue != null )
				{
					oSB.Append( oValue.ToString() ); 
				}
				oSB.Append( "_" );
			}

			return oSB.ToString();
		}

		private readonly string m_sQuery;
		private readonly Hashtable m_htParams = new Hashtable(5);
		private readonly Object m_oLockObject = new object();
	}
}
