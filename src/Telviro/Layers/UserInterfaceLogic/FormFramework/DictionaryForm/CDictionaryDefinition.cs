/*
 * Describes a dictionary: core id and display data, an optional query and two parameter-name
 * lists. A non-null query marks the dictionary as dynamic. Parameter lists are deduplicated at
 * construction, and Compare checks the show-description flag, id, query and both lists, the lists
 * compared without regard to order.
 */
using System;
using System.Collections;
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm
{
	/// <summary>
	/// Definicja słownika
	/// </summary>
	public class CDictionaryDefinition : CDictionaryDataCore, IDictionaryDefinition_Ufx
	{
		public CDictionaryDefinition(string i_sDictionaryId, bool i_bShowDescription, int i_nDisplayColumn, string i_sQuery, ArrayList i_alFormParams, ArrayList i_alGeneralParams)
			: base(i_sDictionaryId, i_bShowDescription, i_nDisplayColumn)
		{
			m_sQuery = i_sQuery;
			// Both lists go through Ctor_InitParams, so a null list becomes an empty array rather
			// than null, which keeps this side of the non-null asserts in Compare_Params
			// satisfied.
			m_sarrFormParams = Ctor_InitParams(i_alFormParams);
			m_sarrGeneralParams = Ctor_InitParams(i_alGeneralParams);
		}

		public string p_sQuery
		{
			get { return m_sQuery; }
		}

		public bool p_bIsDynamicDictionary
		{
			get { return (m_sQuery != null); }
		}

		public string[] p_sarrFormParams
		{
			get { return m_sarrFormParams; }
		}

		public string[] p_sarrGeneralParams
		{
			get { return m_sarrGeneralParams; }
		}

		public bool Compare(IDictionaryDefinition i_oDefinition)
		{
			CUfxAssert.IsNotNull(i_oDefinition);

			if (i_oDefinition.p_bShowDescription != p_bShowDescription)
			{
				return false;
			}

			return CompareExceptShowDescription(i_oDefinition);
		}

		/// <summary>
		/// Lets two definitions that differ only in the show-description flag still match; ids and
		/// queries are compared as string values, so two null queries are equal.
		/// </summary>
		public bool CompareExceptShowDescription(IDictionaryDefinition i_oDefinition)
		{
			CUfxAssert.IsNotNull(i_oDefinition);

			if (i_oDefinition.p_sDictionaryId != p_sDictionaryId)
			{
				return false;
			}

			if (i_oDefinition.p_sQuery != m_sQuery)
			{
				return false;
			}

			if (!Compare_FormParams(i_oDefinition))
			{
				return false;
			}

			return Compare_GeneralParams(i_oDefinition);
		}

		private bool Compare_FormParams(IDictionaryDefinition i_oDefinition)
		{
			CUfxAssert.IsNotNull(i_oDefinition);
			return Compare_Params(i_oDefinition.p_sarrFormParams, m_sarrFormParams);
		}

		private bool Compare_GeneralParams(IDictionaryDefinition i_oDefinition)
		{
			CUfxAssert.IsNotNull(i_oDefinition);
			return Compare_Params(i_oDefinition.p_sarrGeneralParams, m_sarrGeneralParams);
		}

		/// <summary>
		/// Order-insensitive: equal lengths plus every element of A found in B. For arrays
		/// deduplicated by Ctor_InitParams this means equal sets, e.g. {"a","b"} against {"b","a"}
		/// is true and against {"a","c"} is false.
		/// </summary>
		private static bool Compare_Params(string[] i_sarrParamsA, string[] i_sarrParamsB)
		{
			CUfxAssert.IsNotNull(i_sarrParamsA);
			CUfxAssert.IsNotNull(i_sarrParamsB);

			if (i_sarrParamsA.Length != i_sarrParamsB.Length)
			{
				return false;
			}

			for (int i = 0; i < i_sarrParamsA.Length; i++)
			{
				bool bFind = false;
				for (int j = 0; j < i_sarrParamsB.Length; j++)
				{
					if (i_sarrParamsA[i] == i_sarrParamsB[j])
					{
						bFind = true;
						break;
					}
				}

				if (bFind == false)
				{
					return false;
				}
			}

			return true;
		}

		private static string[] Ctor_InitParams(ArrayList i_alParams)
		{
			if (i_alParams == null)
			{
				return new string[0];
			}

			ArrayList alTemp = new ArrayList(i_alParams.Count);
			foreach (Object oParam in i_alParams)
			{
				// Keeps the first occurrence of each value, so {"a","b","a"} becomes {"a","b"};
				// the string check applies only to values being added.
				if (alTemp.IndexOf(oParam) < 0)
				{
					CUfxAssert.Assert(oParam is string, "Parametr nie jest łanuchem");
					alTemp.Add(oParam);
				}
			}

			return (string[]) alTemp.ToArray(typeof (string));
		}

		#region Private Fields

		private readonly string m_sQuery;
		private readonly string[] m_sarrFormParams;
		private readonly string[] m_sarrGeneralParams;

		#endregion
	}
}
