/*
 * Abstract base for dictionary sources: subclasses supply how definitions, data, general
 * parameters and ad hoc definitions are produced, and the public Load and Make methods wrap those
 * hooks. Each wrapper checks its required arguments and calls the hook. On any exception it logs
 * an error with the exception message, plus the dictionary id where one is at hand, and then
 * rethrows with a bare throw so the caller still sees the original exception.
 */
using System;
using System.Reflection;

using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Common.Base.Utils;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm
{
	public abstract class CUIS_DictionarySourceBase: CUIS_Base
	{
		private readonly CApplicationLog m_oLog;

		protected abstract IDictionaryDefinition GetDictionaryDefinition(CUIF_InterfaceCore i_oInterface, string i_sDictionaryId, bool i_bRequestedDictionary);
		protected abstract IUIL_DictionaryData GetDictionaryData(CUIF_InterfaceCore i_oInterface, CDictionaryParams i_oParams);

		protected abstract object GetGeneralDictionaryParam(IUIF_InterfaceCore i_oInterface, string i_sDictionaryId, string i_sParamId);

		protected abstract IDictionaryDefinition CreateDictionaryDefinition(string i_sDictId, string i_sQuery, bool i_bShowDescription, int i_nDisplayColumn);

		protected CUIS_DictionarySourceBase(IApplicationLogCore i_oApplicationLogCore, bool i_bMultiLanguageDB)
			: base(i_oApplicationLogCore, i_bMultiLanguageDB)
		{
			// The log is created once per source, with this library's component name and the
			// executing assembly, and only the error paths below use it.
			m_oLog = new CApplicationLog("Telviro.Common.Layers.UserInterfaceLogic.FormFramework.UIL_FormFramework",
				Assembly.GetExecutingAssembly(), i_oApplicationLogCore, "UIS", "Dict");
		}

		public CDictionaryDefinitionsContainer LoadDictionaryDefinitions(CUIF_InterfaceCore i_oInterface,
		           string[] i_sarrDictionaryIdList, string i_sRequestedDictionaryId)
		{
			try
			{
				CUfxAssert.IsNotNull(i_sarrDictionaryIdList);

				CDictionaryDefinitionsContainer oDictDefinitions = new CDictionaryDefinitionsContainer();
				for (int i = 0; i < i_sarrDictionaryIdList.Length; ++i)
				{
					string sDictId = i_sarrDictionaryIdList[i];

					// Only the id equal to a non-null requested id gets the flag. For list
					// {"A","B"} with requested "B", the hook sees A,false and then B,true. With a
					// null requested id every entry gets false. A repeated id goes through the
					// hook and AddDefinition once per occurrence.
					IDictionaryDefinition oDict = GetDictionaryDefinition(i_oInterface, sDictId, i_sRequestedDictionaryId != null && sDictId == i_sRequestedDictionaryId);
					oDictDefinitions.AddDefinition(oDict);
				}

				return oDictDefinitions;
			}
			catch(Exception e)
			{
				m_oLog.LogError("IDS_Error_CUIS_DictionarySourceBase_LoadDictionaryDefinitions_Exception_1", e.Message);
				throw;
			}
		}

		public IUIL_DictionaryData LoadDictionaryData(CUIF_InterfaceCore i_oInterface,
			CDictionaryParams i_oParams)
		{
			try
			{
				CUfxAssert.IsNotNull(i_oParams);

				return GetDictionaryData(i_oInterface, i_oParams);
			}
			catch(Exception e)
			{
				m_oLog.LogError("IDS_Error_CUIS_DictionarySourceBase_LoadDictionaryData_Exception_2",
					i_oParams != null ? i_oParams.p_sDictionaryId : "", e.Message);
				throw;
			}
		}

		public void LoadGeneralDictionaryParams(CUIF_InterfaceCore i_oInterface,
			string i_sDictionaryId, string[] i_sarrParamsIds, CDictionaryParams io_oDictionaryParams)
		{
			try
			{
				CUfxAssert.IsNotNull(io_oDictionaryParams);
				CUfxAssert.IsNotNull(i_sarrParamsIds);

				for (int i = 0; i < i_sarrParamsIds.Length; ++i)
				{
					string sParamId = i_sarrParamsIds[i];
					object oParamValue = GetGeneralDictionaryParam(i_oInterface, i_sDictionaryId, sParamId);
					// If a later parameter throws, the ones already added stay in
					// io_oDictionaryParams; an empty id list adds nothing.
					io_oDictionaryParams.AddParam(sParamId, oParamValue);
				}
			}
			catch(Exception e)
			{
				m_oLog.LogError("IDS_Error_CUIS_DictionarySourceBase_LoadGeneralDictionaryParams_Exception_1", e.Message);
				throw;
			}
		}

		public IDictionaryDefinition MakeDictionaryDefinition(string i_sDictId, string i_sQuery,
			bool i_bShowDescription, int i_nDisplayColumn)
		{
			try
			{
				return CreateDictionaryDefinition(i_sDictId, i_sQuery, i_bShowDescription, i_nDisplayColumn);
			}
			catch(Exception e)
			{
				m_oLog.LogError("IDS_Error_CUIS_DictionarySourceBase_MakeDictionaryDefinition_Exception_2",
					i_sDictId, e.Message);
				throw;
			}
		}
	}
}
