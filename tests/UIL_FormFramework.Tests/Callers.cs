/*
 * Test doubles that the form-layer tests hand to the framework: a log that records errors as
 * strings, form parameters that bundle that log with a user context and a description cache,
 * source classes that answer from in-memory data or throw a preset exception, and a UI object that
 * records the calls made on it. Tests set public fields before a call, let the form under test
 * drive the sources and the UI, then assert on the recorded lists and stored arguments. The
 * assembly attribute turns off parallel test runs, and CTraceRecorder depends on that because it
 * registers itself in the process-wide Trace.Listeners collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Xml;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableForm;
using Telviro.Common.Layers.UserInterfaceLogic.DataSetForm;
using Telviro.Common.Layers.UserInterfaceLogic.DependendControlsForm;
using Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm;
using Telviro.Common.Layers.UserInterfaceLogic.FeatureForm;
using Telviro.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Common.Layers.UserInterfaceLogic.ValidatingForm;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Components.UserContext;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.UserContextForm;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace UIL_FormFramework.Tests
{
	// Część wywołującego: log aplikacji, parametry formularza, źródła i obiekt interfejsu użytkownika

	public class CLog : IApplicationLogCore
	{
		/// <summary>
		/// Each entry has the form layer/module: message. For example LogError("UIS", "Dict", text)
		/// stores "UIS/Dict: text", the exact shape the tests compare against.
		/// </summary>
		public readonly List<string> m_lstErrors = new List<string>();

		public void LogError(string i_sLayer, string i_sModule, string i_sMessage)
		{
			m_lstErrors.Add(i_sLayer + "/" + i_sModule + ": " + i_sMessage);
		}
	}

	public class CUserContext : IUserContext
	{
		/// <summary>
		/// Filled by CUserContextSource, which appends one EDIT entry per reload, so two reloads
		/// leave two entries.
		/// </summary>
		public readonly List<string> m_lstRights = new List<string>();
	}

	/// <summary>
	/// One instance serves a whole test. Its properties return the same log, user context and cache
	/// objects every time, so a test can read back what the form wrote through the interfaces.
	/// </summary>
	public class CFormParams : ICommonFormParams_UserContext, ICommonFormParams_Dictionary
	{
		public readonly CLog m_oLog = new CLog();
		public readonly CUserContext m_oUserContext = new CUserContext();
		public readonly CDictionaryDescriptionCacheContainer m_oCache = new CDictionaryDescriptionCacheContainer();

		public IApplicationLogCore p_oApplicationLogCore { get { return m_oLog; } }
		public IUserContext p_oUserContext { get { return m_oUserContext; } }
		/// <summary>
		/// Returns the same container on every call, so every form built from one CFormParams works
		/// against one cache object.
		/// </summary>
		public IDictionaryDescriptionCacheContainer GetDescriptionCache() { return m_oCache; }
	}

	/// <summary>
	/// Zbiera komunikaty CUfxAssert raportowane przez Trace
	/// </summary>
	public class CTraceRecorder : TraceListener
	{
		/// <summary>
		/// Collects all text written through Trace until a test clears it.
		/// </summary>
		public readonly StringBuilder m_oText = new StringBuilder();

		/// <summary>
		/// Because it registers in the constructor, capture starts at construction. The instance
		/// has to be disposed, as with using, or it stays in the global listener list and keeps
		/// collecting text from later tests.
		/// </summary>
		public CTraceRecorder() { Trace.Listeners.Add(this); }
		public override void Write(string i_sMessage) { m_oText.Append(i_sMessage); }
		public override void WriteLine(string i_sMessage) { m_oText.AppendLine(i_sMessage); }
		/// <summary>
		/// Takes itself out of the listener list before the base dispose, so no more Trace output
		/// is recorded.
		/// </summary>
		protected override void Dispose(bool i_bDisposing) { Trace.Listeners.Remove(this); base.Dispose(i_bDisposing); }
	}

	public class CUserContextSource : CUIS_UserContextSourceBase
	{
		/// <summary>
		/// When set, GetUserRights throws this same instance, which lets tests check that the
		/// object is logged and rethrown unchanged.
		/// </summary>
		public Exception m_oError;

		public CUserContextSource(IApplicationLogCore i_oLog) : base(i_oLog, false) {}

		/// <summary>
		/// Adds rights by casting the passed context to CUserContext, so any other IUserContext
		/// implementation makes the cast throw InvalidCastException.
		/// </summary>
		protected override void GetUserRights(CUIF_InterfaceCore i_oInterface, IUserContext io_oUserContext)
		{
			if (m_oError != null)
			{
				throw m_oError;
			}
			((CUserContext) io_oUserContext).m_lstRights.Add("EDIT");
		}
	}

	public class CConfigurationSource : CUIS_ConfigurationSourceBase
	{
		public readonly CXMLConfigEx m_oConfig = new CXMLConfigEx();
		public Exception m_oError;

		public CConfigurationSource(IApplicationLogCore i_oLog) : base(i_oLog, false) {}

		/// <summary>
		/// Returns the same document on every call, so tests can assert identity with Assert.Same.
		/// </summary>
		protected override CXMLConfigEx GetConfiguration(CUIF_InterfaceCore i_oInterface)
		{
			return m_oConfig;
		}

		/// <summary>
		/// Echoes the parameter id, so Width yields "value of Width". When m_oError is set it
		/// throws before any value is produced.
		/// </summary>
		protected override object GetControlPreConfigurationParam(CUIF_InterfaceCore i_oInterface, string i_sParamId)
		{
			if (m_oError != null)
			{
				throw m_oError;
			}
			return "value of " + i_sParamId;
		}
	}

	public class CFieldsSource : CUIS_FieldsConfigurationSourceBase
	{
		public readonly CFieldsFormConfiguration m_oConfig = new CFieldsFormConfiguration();
		/// <summary>
		/// Counts CancelCache calls so a test can see that the form's cache cancellation reached
		/// this source.
		/// </summary>
		public int m_nCancelled;

		public CFieldsSource(IApplicationLogCore i_oLog) : base(i_oLog, false) {}

		protected override IFieldsFormConfiguration GetFieldsConfiguration(CUIF_InterfaceCore i_oInterface)
		{
			return m_oConfig;
		}

		public override void CancelCache()
		{
			m_nCancelled++;
		}
	}

	/// <summary>
	/// Słowniki w pamięci: id -> definicja i tabela (kolumna 0 kod, kolumna 1 opis)
	/// </summary>
	public class CDictionarySource : CUIS_DictionarySourceBase
	{
		/// <summary>
		/// Keyed by dictionary id. Add overwrites an existing entry, which lets a test swap in a
		/// changed definition under the same id.
		/// </summary>
		public readonly Dictionary<string, CDictionaryDefinition> m_dictDefinitions = new Dictionary<string, CDictionaryDefinition>();
		public readonly Dictionary<string, DataTable> m_dictTables = new Dictionary<string, DataTable>();
		/// <summary>
		/// Every GetDictionaryData request is appended here before the error check, so the count
		/// shows how many loads the form asked for, failed ones included.
		/// </summary>
		public readonly List<CDictionaryParams> m_lstLoads = new List<CDictionaryParams>();
		public Exception m_oError;

		public CDictionarySource(IApplicationLogCore i_oLog) : base(i_oLog, false) {}

		/// <summary>
		/// The trailing arguments alternate code and name, so (1, "X", 2, "Y") gives rows (1, X)
		/// and (2, Y). The definition gets display column 1 and the query "select " plus the id.
		/// The form and general parameter lists are null when the matching argument is null and
		/// hold one item otherwise.
		/// </summary>
		public void Add(string i_sDictId, bool i_bShowDescription, string i_sFormParam, string i_sGeneralParam, params object[] i_oarrCodesAndNames)
		{
			m_dictDefinitions[i_sDictId] = new CDictionaryDefinition(i_sDictId, i_bShowDescription, 1, "select " + i_sDictId,
				i_sFormParam == null ? null : new ArrayList { i_sFormParam }, i_sGeneralParam == null ? null : new ArrayList { i_sGeneralParam });

			DataTable dtDictionary = new DataTable(i_sDictId);
			dtDictionary.Columns.Add("Code", typeof(int));
			dtDictionary.Columns.Add("Name", typeof(string));
			// Pairs are read two at a time, so the number of trailing arguments must be even; an
			// odd count throws IndexOutOfRangeException on the last read.
			for (int i = 0; i < i_oarrCodesAndNames.Length; i += 2)
			{
				dtDictionary.Rows.Add(i_oarrCodesAndNames[i], i_oarrCodesAndNames[i + 1]);
			}
			m_dictTables[i_sDictId] = dtDictionary;
		}

		/// <summary>
		/// Enumerates the parameter collection as DictionaryEntry items and casts each key to
		/// string. A repeated key overwrites the earlier value.
		/// </summary>
		public static Dictionary<string, object> ParamsOf(CDictionaryParams i_oParams)
		{
			Dictionary<string, object> dictParams = new Dictionary<string, object>();
			foreach (DictionaryEntry oEntry in i_oParams)
			{
				dictParams[(string) oEntry.Key] = oEntry.Value;
			}
			return dictParams;
		}

		protected override IDictionaryDefinition GetDictionaryDefinition(CUIF_InterfaceCore i_oInterface, string i_sDictionaryId, bool i_bRequestedDictionary)
		{
			// The indexer throws KeyNotFoundException for an id that was never added, so every id
			// the UI lists must be registered with Add first.
			return m_dictDefinitions[i_sDictionaryId];
		}

		protected override IUIL_DictionaryData GetDictionaryData(CUIF_InterfaceCore i_oInterface, CDictionaryParams i_oParams)
		{
			// Records the request before m_oError is checked, so failing loads are counted too.
			m_lstLoads.Add(i_oParams);
			if (m_oError != null)
			{
				throw m_oError;
			}

			// opisy zależne od parametru formularza REGION
			DataTable dtDictionary = m_dictTables[i_oParams.p_sDictionaryId].Copy();
			object oRegion;
			// Only when a REGION parameter is present does each description get "/" plus that
			// value appended; region A turns name X into X/A. The rows are edited on a copy of the
			// stored table, so repeated loads never stack suffixes.
			if (ParamsOf(i_oParams).TryGetValue("REGION", out oRegion))
			{
				foreach (DataRow drRow in dtDictionary.Rows)
				{
					drRow[1] = drRow[1] + "/" + oRegion;
				}
			}
			return new CDictionaryData(i_oParams, dtDictionary);
		}

		/// <summary>
		/// Every general parameter resolves to "general " plus its id, so LANG gives "general
		/// LANG", the value tests look for among the load parameters.
		/// </summary>
		protected override object GetGeneralDictionaryParam(IUIF_InterfaceCore i_oInterface, string i_sDictionaryId, string i_sParamId)
		{
			return "general " + i_sParamId;
		}

		/// <summary>
		/// Builds definitions with no form or general parameter lists. Display column and query
		/// come straight from the arguments.
		/// </summary>
		protected override IDictionaryDefinition CreateDictionaryDefinition(string i_sDictId, string i_sQuery, bool i_bShowDescription, int i_nDisplayColumn)
		{
			return new CDictionaryDefinition(i_sDictId, i_bShowDescription, i_nDisplayColumn, i_sQuery, null, null);
		}
	}

	/// <summary>
	/// Interfejs użytkownika formularza - zapisuje, o co go poproszono
	/// </summary>
	public class CTestUI : CUIF_InterfaceCore, IUIF_DependendControlsForm, IUIF_DictionaryForm, IUIF_ValidatingForm, IUIF_FeatureForm, IUIF_DataSetForm
	{
		/// <summary>
		/// Tests compare this list against exact sequences, so a method that starts adding an entry
		/// changes those expectations.
		/// </summary>
		public readonly List<string> m_lstCalls = new List<string>();
		public readonly XmlDocument m_oXml = new XmlDocument();
		/// <summary>
		/// Ids returned by GetDictionaryIdList. The list is empty unless the test sets it.
		/// </summary>
		public string[] m_sarrDictionaryIds = new string[0];
		/// <summary>
		/// Value given for every form parameter that GetDictionaryParams is asked for. Changing it
		/// between calls changes the parameters of the next load request.
		/// </summary>
		public string m_sFormParamValue = "A";
		public CMessage m_oControlsMessage;
		public CUIF_ActionParams m_oCleanupParams;
		public CDictionaryDefinitionsContainer m_oAppliedDefinitions;
		public IUIL_DictionaryData m_oDictionaryData;
		public Exception m_oLoadingError;
		public IControlDataSource m_oBoundData;
		public object m_oCurrencyDataSource;

		public void DependencyCleanup(CUIF_ActionParams i_oActionParams) { m_oCleanupParams = i_oActionParams; }
		public XmlDocument GetXmlFormConfiguration() { return m_oXml; }

		public string[] GetDictionaryIdList() { return m_sarrDictionaryIds; }
		public void ApplyDictionaryDefinitions(CDictionaryDefinitionsContainer i_oDictionaryDefs) { m_oAppliedDefinitions = i_oDictionaryDefs; m_lstCalls.Add("ApplyDictionaryDefinitions"); }
		/// <summary>
		/// Reads the dictionary id from the action's parameter, so reload actions must carry the id
		/// string as p_oParam; any other type makes the cast throw.
		/// </summary>
		public string GetDictionaryId(CUIF_ActionParams i_oActionParams) { return (string) i_oActionParams.p_oParam; }
		public void SetDictionaryData(CUIF_ActionParams i_oActionParams, IUIL_DictionaryData i_oDictionaryData) { m_oDictionaryData = i_oDictionaryData; }
		public void SignalDictionaryLoadingError(Exception i_oException) { m_oLoadingError = i_oException; }

		public void GetDictionaryParams(string[] i_sarrFormParamsIds, CDictionaryParams io_oDictionaryParams)
		{
			foreach (string sParamId in i_sarrFormParamsIds)
			{
				io_oDictionaryParams.AddParam(sParamId, m_sFormParamValue);
			}
		}

		/// <summary>
		/// Returns whatever message the test preset. A non-null value lets tests check where the
		/// validation chain stops.
		/// </summary>
		public CMessage ValidateControls(int i_nValidatingMessageId) { m_lstCalls.Add("ValidateControls " + i_nValidatingMessageId); return m_oControlsMessage; }
		public void CheckControlsErrorsAfterValidation() { m_lstCalls.Add("CheckControlsErrorsAfterValidation"); }
		public void ResetControlsValidation() { m_lstCalls.Add("ResetControlsValidation"); }
		public void EndCurrentEdit() { m_lstCalls.Add("EndCurrentEdit"); }

		public void ChangeFormMode(int i_nModeId) { m_lstCalls.Add("ChangeFormMode " + i_nModeId); }
		public void SwitchControlsGroup(int i_nSwitchingFamilyId, int i_nControlsGroupId, bool i_bOptimizedSwitching) { m_lstCalls.Add("SwitchControlsGroup " + i_nSwitchingFamilyId + " " + i_nControlsGroupId); }
		public void CopyWindowStateFromChild(IUI_FeatureForm i_oClosedChildForm) { m_lstCalls.Add("CopyWindowStateFromChild"); }

		public void InitCurrencyManager(object i_oDataSource, string i_sDataMember) { m_oCurrencyDataSource = i_oDataSource; m_lstCalls.Add("InitCurrencyManager " + i_sDataMember); }
		public void BindControls(IControlDataSource i_oFormData) { m_oBoundData = i_oFormData; m_lstCalls.Add("BindControls"); }
		public void UnbindControls() { m_lstCalls.Add("UnbindControls"); }
		/// <summary>
		/// The currency-manager members report a fixed single-position state and never move, so
		/// tests trigger position-change handling by sending the message directly.
		/// </summary>
		public bool CurrencyManager_IsFirst() { return true; }
		public bool CurrencyManager_IsLast() { return true; }
		public bool CurrencyManager_MoveNext() { return false; }
		public bool CurrencyManager_MovePrev() { return false; }
		public void CurrencyManager_MoveLast() {}
		public void CurrencyManager_MoveFirst() {}
		public int CurrencyManager_GetPosition() { return 0; }
		public int CurrencyManager_Count() { return 0; }
		public void CurrencyManager_SetPosition(int i_nPosition) {}
		public void CurrencyManager_SetStartingPosition(int i_nPosition) {}
		public void CurrencyManager_GetPositionState(out bool o_bIsFirst, out bool o_bIsLast) { o_bIsFirst = o_bIsLast = true; }
		public DataRow CurrencyManager_GetCurrentRow() { return null; }
		public int CurrencyManager_GetPosition_InTable() { return 0; }
	}
}
