/*
 * Tests for the data-set form layer, using a test form subclass and a form-data class built around
 * an Orders table with Id and Name columns. Each test builds a CTestDataSetForm over shared form
 * parameters, the in-memory dictionary source and the recording CTestUI. It then drives the form
 * through public entry points or HandleMessage and asserts on what the UI, the source and the log
 * recorded. The constructor registers two dictionaries, one that takes a form parameter and a
 * general parameter and one that takes neither, so tests can contrast parameterised loads and
 * descriptions. CTestFormData exposes the protected static table helpers so their effects can be
 * checked directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.Components.ControlsBase;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.DataSetForm;
using Telviro.Common.Layers.UserInterfaceLogic.FeatureForm;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Components.ScanCodeFilter;
using Xunit;

namespace UIL_FormFramework.Tests
{
	public class CTestUpc : CUPC_Base
	{
		/// <summary>
		/// Exposes the protected log so a test can confirm that initialization gave the UPC the
		/// form's own log.
		/// </summary>
		public IApplicationLogCore p_oLog { get { return p_oApplicationLogCore; } }
	}

	/// <summary>
	/// Dane formularza: tabela Orders(Id, Name)
	/// </summary>
	public class CTestFormData : CUID_FormData
	{
		public CTestUpc m_oUpc;
		public bool m_bDisposed;

		/// <summary>
		/// Ids are assigned 1, 2 and so on in argument order. With no arguments the result is an
		/// empty table with only the schema, which is what CreateDataSet uses.
		/// </summary>
		public static DataTable NewOrders(params string[] i_sarrNames)
		{
			DataTable dtOrders = new DataTable("Orders");
			dtOrders.Columns.Add("Id", typeof(int));
			dtOrders.Columns.Add("Name", typeof(string));
			for (int i = 0; i < i_sarrNames.Length; i++)
			{
				dtOrders.Rows.Add(i + 1, i_sarrNames[i]);
			}
			return dtOrders;
		}

		/// <summary>
		/// Keeps the created UPC so the test can inspect it after the form has asked for one.
		/// </summary>
		public override CUPC_Base CreateUPC() { return m_oUpc = new CTestUpc(); }

		/// <summary>
		/// These three static pass-throughs let tests call the protected helpers without a form
		/// instance.
		/// </summary>
		public static DataView View(DataSet i_dsData, string i_sTableName) { return CreateDataView(i_dsData, i_sTableName); }
		public static void Import(string i_sTableName, DataTable i_dtSource, DataSet io_dsData) { ImportDataTable(i_sTableName, i_dtSource, io_dsData); }
		public static void Rebuild(DataTable io_dtData) { RebuildDataTale(io_dtData); }

		protected override DataSet CreateDataSet()
		{
			DataSet dsData = new DataSet();
			dsData.Tables.Add(NewOrders());
			return dsData;
		}

		/// <summary>
		/// Sets "new" as the default Name on Orders; the test expects InitMainData to leave this
		/// default on the data set it creates.
		/// </summary>
		protected override void SetDataSetDefaults(DataSet io_dsMainData) { io_dsMainData.Tables["Orders"].Columns["Name"].DefaultValue = "new"; }

		/// <summary>
		/// Replaces the Orders content with two fresh rows and accepts the changes, so the reloaded
		/// data shows no pending edits. Both out flags report the task as handled and the data as
		/// reloaded.
		/// </summary>
		protected override DataSet ReloadData(CUIF_InterfaceCore io_oInterface, string i_sReloadTaskId, object i_oReloadTaskParam, DataSet io_dsMainDataSet, out bool o_bTaskHandled, out bool o_bDataReloaded)
		{
			Import("Orders", NewOrders("Jan", "Anna"), io_dsMainDataSet);
			io_dsMainDataSet.AcceptChanges();
			o_bTaskHandled = o_bDataReloaded = true;
			return io_dsMainDataSet;
		}

		protected override DataTable GetDataSource_DataTable(string i_sDataSourceId) { return p_dsMainDataSet.Tables[i_sDataSourceId]; }

		/// <summary>
		/// Sets the flag before delegating so tests can tell whether the form disposed this object.
		/// </summary>
		protected override void Dispose(bool i_bDisposing) { m_bDisposed = true; base.Dispose(i_bDisposing); }
	}

	public class CTestDataSetForm : CUIL_DataSetForm
	{
		public CMessage m_oFormMessage;
		public CMessage m_oScanMessage = new CMessage();
		public string m_sScanCode;
		public int m_nValidateForm;
		public int m_nPositionChanged;
		public bool m_bUseCurrencyManager;

		/// <summary>
		/// By default there is no definition reloading, starting mode is -1 and no form data is
		/// passed. The last flag is true, and with it the tests expect the form to dispose the data
		/// it was given.
		/// </summary>
		public CTestDataSetForm(CFormParams i_oParams, CDictionarySource i_oSource, bool i_bReloadDefinitions = false, int i_nStartingMode = -1, CTestFormData i_oFormData = null, bool i_bDisposeFormData = true)
			: base(i_oParams, null, null, null, i_bReloadDefinitions, true, i_oSource, 0, i_nStartingMode, i_oFormData, i_bDisposeFormData) {}

		/// <summary>
		/// Reloads with task id Load through an action whose message id is 0.
		/// </summary>
		public void Reload(CUIF_InterfaceCore i_oInterface) { ReloadData(new CUIF_ActionParams(0, null, null, null), i_oInterface, "Load", null); }
		public void Reset(CUIF_InterfaceCore i_oInterface) { ResetValidation(i_oInterface); }
		public void Switch(CUIF_InterfaceCore i_oInterface, int i_nFamilyId, int i_nGroupId) { SwitchControlsGroup(i_oInterface, i_nFamilyId, i_nGroupId); }
		public void SetFilter(int i_nTimeout, int i_nMinLength, bool i_bLeadingAlpha) { SetScanCodeMessageFilterParams(i_nTimeout, i_nMinLength, i_bLeadingAlpha); }

		protected override CMessage ValidateForm(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface) { m_nValidateForm++; return m_oFormMessage; }
		protected override CMessage HandleBarCodeScaner(CUIF_InterfaceCore io_oInterface, string i_sBarCode) { m_sScanCode = i_sBarCode; return m_oScanMessage; }
		protected override CMessage OnPositionChanged(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface) { m_nPositionChanged++; return null; }

		/// <summary>
		/// With m_bUseCurrencyManager off, both the data member and the source are null. With it
		/// on, the form data's main data set is returned with member Orders, which reaches the UI
		/// as "InitCurrencyManager Orders".
		/// </summary>
		protected override object GetCurrencyManagerDataSource(CUIF_InterfaceCore io_oInterface, out string o_sDataMember)
		{
			o_sDataMember = m_bUseCurrencyManager ? "Orders" : null;
			return m_bUseCurrencyManager ? ((IControlDataSource) p_oFormData).GetMainDataSet() : null;
		}
	}

	/// <summary>
	/// Only the bind flag is read: the tests expect ChildClosed to copy window state only when it
	/// is true.
	/// </summary>
	public class CChildWindow : IUI_FeatureForm
	{
		public bool p_bBindWindowStateWithParent { get; set; }
	}

	public class CScanFilterParams : IScanCodeMessageFilterParams
	{
		public bool p_bAllowLeadingAlpha { get; set; }
		public int p_nMinScanCodeLength { get; set; }
		public int p_nScanCharTimeout { get; set; }
	}

	public class DataSetFormTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so these fields are rebuilt every time and
		/// logs, loads and call lists start empty.
		/// </summary>
		readonly CFormParams m_oParams = new CFormParams();
		readonly CTestUI m_oUI = new CTestUI { m_sarrDictionaryIds = new[] { "CITY", "COLOR" } };
		readonly CDictionarySource m_oSource;

		public DataSetFormTests()
		{
			m_oSource = new CDictionarySource(m_oParams.m_oLog);
			// CITY has codes 1 and 2, shows descriptions, and takes REGION from the form and LANG
			// from the general parameters. COLOR has code 3 and neither parameter.
			m_oSource.Add("CITY", true, "REGION", "LANG", 1, "Warszawa", 2, "Kraków");
			m_oSource.Add("COLOR", false, null, null, 3, "Red");
		}

		static CUIF_ActionParams Action(int i_nMessageId, object i_oParam = null, EventArgs i_oArgs = null)
		{
			return new CUIF_ActionParams(i_nMessageId, null, i_oArgs, i_oParam);
		}

		/// <summary>
		/// Sends a description-load message whose event args hold the id and code. The handler must
		/// answer null and leaves the text in the args, which is what this returns.
		/// </summary>
		string Describe(CTestDataSetForm i_oForm, string i_sDictionaryId, object i_oCode)
		{
			CDictionaryDescriptionLoaderEventArgs oArgs = new CDictionaryDescriptionLoaderEventArgs(i_sDictionaryId, i_oCode);
			Assert.Null(i_oForm.HandleMessage(Action(CTestDataSetForm.CMessages.nLoadDictionaryDescription, null, oArgs), m_oUI));
			return oArgs.p_sDescription;
		}

		[Fact]
		public void Dictionaries_DefinitionsReachTheUI_ReloadLoadsWithFormAndGeneralParams()
		{
			CTestDataSetForm oForm = new CTestDataSetForm(m_oParams, m_oSource);
			oForm.LoadDictionaryDefinitions(m_oUI);
			// Two ids are listed, so two definitions are applied, and the CITY one is the same
			// object the source holds.
			Assert.Equal(2, m_oUI.m_oAppliedDefinitions.p_nCount);
			Assert.Same(m_oSource.m_dictDefinitions["CITY"], m_oUI.m_oAppliedDefinitions.GetDefinition("CITY"));

			Assert.Null(oForm.HandleMessage(Action(CTestDataSetForm.CMessages.nReloadDictionary, "CITY"), m_oUI));
			// REGION resolves from the UI as A, so the second row's description ends in /A.
			Assert.Equal("Kraków/A", m_oUI.m_oDictionaryData.p_dtDictionary.Rows[1][1]);
			// Exactly one load happened. Its parameters hold REGION taken from the UI and LANG
			// taken from the source's general parameter.
			Dictionary<string, object> dictParams = CDictionarySource.ParamsOf(Assert.Single(m_oSource.m_lstLoads));
			Assert.Equal("A", dictParams["REGION"]);
			Assert.Equal("general LANG", dictParams["LANG"]);

			// A direct call, bypassing HandleMessage, delivers COLOR data to the UI in the same
			// way.
			oForm.ReloadDictionaryData(Action(0, "COLOR"), m_oUI);
			Assert.Equal("COLOR", m_oUI.m_oDictionaryData.p_sDictionaryId);
		}

		[Fact]
		public void Dictionaries_SourceThrowsWhileLoading_UIGetsTheErrorAndAnEmptyTable()
		{
			CTestDataSetForm oForm = new CTestDataSetForm(m_oParams, m_oSource);
			oForm.LoadDictionaryDefinitions(m_oUI);
			m_oSource.m_oError = new InvalidOperationException("brak");

			// The failure does not escape HandleMessage. The UI receives the exception plus a data
			// object with the requested id and no rows, and one error is logged with the
			// dictionary id and the exception text.
			Assert.Null(oForm.HandleMessage(Action(CTestDataSetForm.CMessages.nReloadDictionary, "CITY"), m_oUI));
			Assert.Same(m_oSource.m_oError, m_oUI.m_oLoadingError);
			Assert.Equal("CITY", m_oUI.m_oDictionaryData.p_sDictionaryId);
			Assert.Empty(m_oUI.m_oDictionaryData.p_dtDictionary.Rows);
			Assert.Equal("UIS/Dict: Błąd ładowania danych słownika (CITY): brak", Assert.Single(m_oParams.m_oLog.m_lstErrors));
		}

		[Fact]
		public void Dictionaries_ReloadWithDefinitionsOn_AppliesAChangedDefinitionOnly()
		{
			// The third argument true turns on definition reloading.
			CTestDataSetForm oForm = new CTestDataSetForm(m_oParams, m_oSource, true);
			oForm.LoadDictionaryDefinitions(m_oUI);
			Assert.Null(oForm.HandleMessage(Action(CTestDataSetForm.CMessages.nReloadDictionary, "COLOR"), m_oUI));
			// An unchanged definition is not applied again, so the only ApplyDictionaryDefinitions
			// call is the one from the initial load.
			Assert.Single(m_oUI.m_lstCalls, "ApplyDictionaryDefinitions");
			// COLOR shows no descriptions, so the answer is the code as text.
			Assert.Equal("3", Describe(oForm, "COLOR", 3));

			// Redefining COLOR with descriptions on makes the next reload apply definitions again,
			// and the description becomes the name.
			m_oSource.Add("COLOR", true, null, null, 3, "Red");
			Assert.Null(oForm.HandleMessage(Action(CTestDataSetForm.CMessages.nReloadDictionary, "COLOR"), m_oUI));
			Assert.Equal(2, m_oUI.m_lstCalls.FindAll(s => s == "ApplyDictionaryDefinitions").Count);
			Assert.True(m_oUI.m_oAppliedDefinitions.GetDefinition("COLOR").p_bShowDescription);
			Assert.Equal("Red", Describe(oForm, "COLOR", 3));
		}

		[Fact]
		public void Descriptions_MissLoadsOnceThenCache_ParamsKeptApart_NoDescriptionAnswersTheCode()
		{
			CTestDataSetForm oForm = new CTestDataSetForm(m_oParams, m_oSource);
			oForm.LoadDictionaryDefinitions(m_oUI);

			// The first lookup misses and loads the whole CITY table once; the lookup for code 2
			// is served from that load.
			Assert.Equal("Warszawa/A", Describe(oForm, "CITY", 1));
			Assert.Equal("Kraków/A", Describe(oForm, "CITY", 2));
			Assert.Single(m_oSource.m_lstLoads);

			// A different REGION value gives a separate cache entry, so the next lookup loads
			// again.
			m_oUI.m_sFormParamValue = "B";
			Assert.Equal("Warszawa/B", Describe(oForm, "CITY", 1));
			Assert.Equal(2, m_oSource.m_lstLoads.Count);

			// Without descriptions the code itself is answered, and nothing is loaded or sent to
			// the UI.
			Assert.Equal("3", Describe(oForm, "COLOR", 3));
			Assert.Equal(2, m_oSource.m_lstLoads.Count);
			Assert.Null(m_oUI.m_oDictionaryData);
		}

		[Fact]
		public void Validation_RunsTheChain_FirstMessageStopsButErrorsAreStillChecked_RegisteredIdValidates()
		{
			CTestDataSetForm oForm = new CTestDataSetForm(m_oParams, m_oSource);

			// With no messages the chain runs end edit, control validation with id -600, the error
			// check, and then the form's own ValidateForm.
			Assert.Null(oForm.HandleMessage(Action(CTestDataSetForm.CMessages.nValidateForm), m_oUI));
			Assert.Equal(new[] { "EndCurrentEdit", "ValidateControls -600", "CheckControlsErrorsAfterValidation" }, m_oUI.m_lstCalls);
			Assert.Equal(1, oForm.m_nValidateForm);

			m_oUI.m_lstCalls.Clear();
			// A control message stops the chain before ValidateForm, yet
			// CheckControlsErrorsAfterValidation still runs as the third call.
			m_oUI.m_oControlsMessage = new CMessage();
			Assert.Same(m_oUI.m_oControlsMessage, oForm.HandleMessage(Action(CTestDataSetForm.CMessages.nValidateForm), m_oUI));
			Assert.Equal(1, oForm.m_nValidateForm);
			Assert.Equal("CheckControlsErrorsAfterValidation", m_oUI.m_lstCalls[2]);

			m_oUI.m_oControlsMessage = null;
			oForm.m_oFormMessage = new CMessage();
			// Once 42 is registered, that id runs the same chain and passes 42 to
			// ValidateControls.
			oForm.RegisterValidateMessageId(42);
			Assert.Same(oForm.m_oFormMessage, oForm.HandleMessage(Action(42), m_oUI));
			Assert.Contains("ValidateControls 42", m_oUI.m_lstCalls);
		}

		[Fact]
		public void FeatureForm_StartingMode_Switch_ScanCode_FilterParams()
		{
			// Starting mode 2 is applied in BeforeShow. The second form keeps the default -1 and
			// adds no ChangeFormMode call.
			CTestDataSetForm oForm = new CTestDataSetForm(m_oParams, m_oSource, false, 2);
			oForm.BeforeShow(m_oUI);
			new CTestDataSetForm(m_oParams, m_oSource).BeforeShow(m_oUI);
			oForm.Switch(m_oUI, 1, 3);
			Assert.Equal(new[] { "ChangeFormMode 2", "SwitchControlsGroup 1 3" }, m_oUI.m_lstCalls);

			// The scan message carries the code as its parameter, and the handler's message comes
			// back unchanged.
			Assert.Same(oForm.m_oScanMessage, oForm.HandleMessage(Action(CTestDataSetForm.CMessages.nScanCodeDetected, "5901234"), m_oUI));
			Assert.Equal("5901234", oForm.m_sScanCode);

			CScanFilterParams oFilter = new CScanFilterParams();
			// The filter object is attached before SetFilter. The arguments run timeout, minimum
			// length, leading-alpha flag, giving 50, 8 and true here.
			oForm.Ctor_SetScanCodeMessageFilterParams(oFilter);
			oForm.SetFilter(50, 8, true);
			Assert.True(oFilter.p_bAllowLeadingAlpha);
			Assert.Equal(8, oFilter.p_nMinScanCodeLength);
			Assert.Equal(50, oFilter.p_nScanCharTimeout);
		}

		[Fact]
		public void FeatureForm_ChildClosedCopiesOnlyABoundChild_CloseFormEndsEditThenUnbinds()
		{
			CTestDataSetForm oForm = new CTestDataSetForm(m_oParams, m_oSource);
			// A child that is not bound leaves the UI untouched.
			Assert.Null(oForm.ChildClosed(new CChildWindow { p_bBindWindowStateWithParent = false }, m_oUI));
			Assert.Empty(m_oUI.m_lstCalls);
			Assert.Null(oForm.ChildClosed(new CChildWindow { p_bBindWindowStateWithParent = true }, m_oUI));
			Assert.Equal(new[] { "CopyWindowStateFromChild" }, m_oUI.m_lstCalls);

			m_oUI.m_lstCalls.Clear();
			// Closing ends the current edit before unbinding the controls.
			Assert.Null(oForm.CloseForm(Action(0), m_oUI, false));
			Assert.Equal(new[] { "EndCurrentEdit", "UnbindControls" }, m_oUI.m_lstCalls);
		}

		[Fact]
		public void DataSetForm_InitMainData_Initialization_ReloadBinds_PositionChanged()
		{
			CTestFormData oData = new CTestFormData();
			CTestDataSetForm oForm = new CTestDataSetForm(m_oParams, m_oSource, false, -1, oData) { m_bUseCurrencyManager = true };
			// The test expects InitMainData to turn off constraint enforcement on the main data
			// set and to apply SetDataSetDefaults.
			oForm.InitMainData(m_oUI);
			DataSet dsMain = ((IControlDataSource) oData).GetMainDataSet();
			Assert.False(dsMain.EnforceConstraints);
			Assert.Equal("new", dsMain.Tables["Orders"].Columns["Name"].DefaultValue);

			// The test expects Initialization to give the new UPC the form's log and to pass the
			// main data set to the currency manager.
			oForm.Initialization(m_oUI);
			Assert.Same(m_oParams.m_oLog, oData.m_oUpc.p_oLog);
			Assert.Same(dsMain, m_oUI.m_oCurrencyDataSource);

			// The first reload binds. The second unbinds before binding again, and the data ends
			// with the two reloaded rows.
			oForm.Reload(m_oUI);
			oForm.Reload(m_oUI);
			Assert.Equal(new[] { "InitCurrencyManager Orders", "BindControls", "UnbindControls", "BindControls" }, m_oUI.m_lstCalls);
			Assert.Same(oData, m_oUI.m_oBoundData);
			Assert.Equal(2, dsMain.Tables["Orders"].Rows.Count);

			// The position-change message reaches OnPositionChanged, and the handler's null is
			// passed through.
			Assert.Null(oForm.HandleMessage(Action(CTestDataSetForm.CMessages.nCurrencyManagerPositionChanged), m_oUI));
			Assert.Equal(1, oForm.m_nPositionChanged);
		}

		[Fact]
		public void DataSetForm_ValidationAndResetClearRowErrors_DisposeOnlyOwnedFormData()
		{
			CTestFormData oData = new CTestFormData();
			CTestDataSetForm oForm = new CTestDataSetForm(m_oParams, m_oSource, false, -1, oData);
			oForm.InitMainData(m_oUI);
			oForm.Reload(m_oUI);
			DataTable dtOrders = ((IControlDataSource) oData).GetDataTable("Orders");

			// The test expects a row error set after loading to be cleared by validation, and
			// another to be cleared by reset, which also resets control validation.
			dtOrders.Rows[0].RowError = "błąd";
			oForm.HandleMessage(Action(CTestDataSetForm.CMessages.nValidateForm), m_oUI);
			Assert.False(dtOrders.HasErrors);

			dtOrders.Rows[1].RowError = "błąd";
			oForm.Reset(m_oUI);
			Assert.False(dtOrders.HasErrors);
			Assert.Contains("ResetControlsValidation", m_oUI.m_lstCalls);

			// A form built with the dispose flag false leaves its data undisposed. The default
			// true disposes the data together with the form.
			CTestFormData oForeignData = new CTestFormData();
			new CTestDataSetForm(m_oParams, m_oSource, false, -1, oForeignData, false).Dispose();
			Assert.False(oForeignData.m_bDisposed);
			oForm.Dispose();
			Assert.True(oData.m_bDisposed);
		}

		[Fact]
		public void FormData_ChangesCancelledWithErrors_StaticHelpers()
		{
			CTestFormData oData = new CTestFormData();
			new CTestDataSetForm(m_oParams, m_oSource, false, -1, oData).InitMainData(m_oUI);
			IControlDataSource oSource = oData;
			DataTable dtOrders = oSource.GetDataTable("Orders");
			Assert.Same(oSource.GetMainDataSet().Tables["Orders"], dtOrders);

			// Importing into the fresh, empty table counts as a change. CancelChanges drops the
			// added row along with its error.
			CTestFormData.Import("Orders", CTestFormData.NewOrders("Jan"), oSource.GetMainDataSet());
			Assert.True(oData.HasChanges());
			dtOrders.Rows[0].RowError = "błąd";
			oData.CancelChanges(m_oUI);
			Assert.False(oData.HasChanges());
			Assert.False(dtOrders.HasErrors);
			Assert.Empty(dtOrders.Rows);

			CTestFormData.Import("Orders", CTestFormData.NewOrders("Jan", "Anna"), oSource.GetMainDataSet());
			dtOrders.AcceptChanges();
			// After AcceptChanges the view covers both rows.
			Assert.Equal(2, CTestFormData.View(oSource.GetMainDataSet(), "Orders").Count);

			// Rebuild leaves unchanged rows Unchanged. An edited row keeps its new value and ends
			// up Added, and the row count stays 2.
			CTestFormData.Rebuild(dtOrders);
			Assert.Equal(DataRowState.Unchanged, dtOrders.Rows[0].RowState);
			dtOrders.Rows[1]["Name"] = "Ewa";
			CTestFormData.Rebuild(dtOrders);
			Assert.Equal(2, dtOrders.Rows.Count);
			Assert.Equal("Ewa", dtOrders.Rows[1]["Name"]);
			Assert.Equal(DataRowState.Added, dtOrders.Rows[1].RowState);
		}
	}
}
