/*
 * Stores per-field configuration objects keyed by element id, either in a default table (null
 * group id) or in a per-group table nested under the group id. AddParamToContainer creates a
 * configuration on first use and appends parameters to it, while GetConfig reads configurations
 * back, falling back from the named group to the defaults. Both paths share GetFieldConfigPrv for
 * the lookup.
 */
using System.Collections;
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.CommonControls.Base;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm
{
	/// <summary>
	/// Konfiguracja elementów formularza z zachowanymi parametrami kolejność parametrów jest zachowana - jest przydatna do komponentów
	/// </summary>
	public class CFieldsFormConfiguration : IFieldsFormConfiguration
	{
		public CFieldsFormConfiguration()
		{}

		/// <summary>
		/// wczytuje parametry konfiguracji grupy elementów
		/// </summary>
		/// <param name="i_sElementGroupId"></param>
		public void AddParamToContainer(string i_sElementId, string i_sElementGroupId, string i_sParamName, object i_oParamValue)
		{
			CUfxAssert.StringNotEmpty(i_sElementId);

			CUfxAssert.StringNotEmpty(i_sParamName, "Nie ma nazwy parametru");
			CUfxAssert.IsNotNull(i_oParamValue, "Nie ma wartości parametru");

			// Looks up without the default fallback, so a parameter added for a group always goes
			// into that group's own configuration; with the fallback it would be appended to the
			// shared default entry instead.
			CFieldConfiguration oFieldConfig = GetFieldConfigPrv(i_sElementId, i_sElementGroupId, false);
			if (oFieldConfig == null)
			{
				oFieldConfig = new CFieldConfiguration();
				AddFieldConfig(i_sElementId, i_sElementGroupId, oFieldConfig);
			}

			CUfxAssert.IsNotNull(oFieldConfig, "Nie ma parametru");
			oFieldConfig.AddFieldParam(i_sParamName, i_oParamValue);
		}

		/// <summary>
		/// Jeżeli i_sElementGroupId= default a i_sElementId nie istnieje to zwracamy null
		/// </summary>
		/// <param name="i_sElementId"></param>
		/// <param name="i_sElementGroupId">  Nazwa grupy lub Default</param>
		/// <returns></returns>
		public IFieldConfiguration GetConfig(string i_sElementId, string i_sElementGroupId)
		{
			// Example: if the defaults hold "Name" and group "G1" does not, GetConfig("Name",
			// "G1") returns the default entry; if neither holds "X", GetConfig("X", "G1") returns
			// null.
			return GetFieldConfigPrv(i_sElementId, i_sElementGroupId, true);
		}

		private CFieldConfiguration GetFieldConfigPrv(string i_sElementId, string i_sElementGroupId, bool i_bSearchInDefault)
		{
			CUfxAssert.StringNotEmpty(i_sElementId);

			if (i_sElementGroupId != null)
			{
				// Szukamy w danej grupie
				Hashtable htGroupHashtable = null;

				if (m_htGroupFieldConfig.ContainsKey(i_sElementGroupId))
				{
					htGroupHashtable = (Hashtable) m_htGroupFieldConfig[i_sElementGroupId];
				}

				if (htGroupHashtable != null)
				{
					if (htGroupHashtable.ContainsKey(i_sElementId))
					{
						return (CFieldConfiguration) htGroupHashtable[i_sElementId];
					}
				}

				// A group id with no matching group table or element ends here when fallback is
				// off; a null group id skips straight to the defaults.
				if (i_bSearchInDefault == false)
				{
					return null;
				}
			}

			// Szukamy w elementach domyślnych
			if (m_htDefaultFieldConfig.ContainsKey(i_sElementId) == false)
			{
				return null;
			}

			return (CFieldConfiguration) m_htDefaultFieldConfig[i_sElementId];
		}

		private void AddFieldConfig(string i_sElementId, string i_sElementGroupId, CFieldConfiguration i_oFieldConfiguration)
		{
			Hashtable htTmp;
			if (i_sElementGroupId != null)
			{
				if (m_htGroupFieldConfig.ContainsKey(i_sElementGroupId))
				{
					htTmp = (Hashtable) m_htGroupFieldConfig[i_sElementGroupId];
				}
				else
				{
					htTmp = new Hashtable(5);
					m_htGroupFieldConfig.Add(i_sElementGroupId, htTmp);
				}
			}
			else
			{
				htTmp = m_htDefaultFieldConfig;
			}

			// Hashtable.Add throws on an existing key; AddParamToContainer calls this only after
			// the exact lookup returned null, so the key is new here.
			htTmp.Add(i_sElementId, i_oFieldConfiguration);
		}

		#region Private Fields

		private readonly Hashtable m_htGroupFieldConfig = new Hashtable(5); //<GroupName, Hashtable <ElementID, CFieldConfiguration>>
		private readonly Hashtable m_htDefaultFieldConfig = new Hashtable(5); //<ElementID, CFieldConfiguration>

		#endregion

	}
}
