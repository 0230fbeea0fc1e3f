/*
 * Tests that take the form layers one at a time, each through a thin subclass that only exposes
 * protected members or registers a message id. They cover the order in which HandleMessage runs
 * tasks and events, reloading user rights, the configuration and fields-configuration sources
 * including how their failures are logged, forwarding of dependency cleanup, and the text
 * CCapacityManagerBase writes through Trace for out-of-range sizes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableForm;
using Telviro.Common.Layers.UserInterfaceLogic.DataSetForm;
using Telviro.Common.Layers.UserInterfaceLogic.DependendControlsForm;
using Telviro.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Interfaces.Common.CommonControls.Base;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;
using Telviro.Interfaces.Common.Components.UserContext;
using Xunit;

namespace UIL_FormFramework.Tests
{
	public class CBaseTestForm : CUIL_BaseForm
	{
		public CBaseTestForm(CFormParams i_oParams) : base(i_oParams) {}

		/// <summary>
		/// Wraps a handler in a simple task registered for one message id. Several tasks may share
		/// an id.
		/// </summary>
		public void AddTask(int i_nMessageId, DTaskHandler i_delHandler) { RegisterTask(new CTask(i_delHandler, i_nMessageId)); }
		public void AddEvent(int i_nMessageId, DTaskHandler i_delHandler) { RegisterEvent(i_nMessageId, i_delHandler); }

		class CTask : CUIT_SimpleTask
		{
			public CTask(DTaskHandler i_delHandler, int i_nMessageId) : base("Test.CTask", i_delHandler) { AppendMessageId(i_nMessageId); }
		}
	}

	public class CUserContextTestForm : CUIL_UserContextForm
	{
		public const int def_nReloadRights = 7;
		public readonly List<IUserContext> m_lstApplied = new List<IUserContext>();

		public CUserContextTestForm(CFormParams i_oParams, CUIS_UserContextSourceBase i_oSource) : base(i_oParams, i_oSource)
		{
			// Registers message 7 so that HandleMessage can trigger the same reload as
			// ReloadUserRights.
			RegisterReloadUserRightsMessage(def_nReloadRights);
		}

		protected override void ApplyUserRights(IUserContext i_oUserContext, CUIF_InterfaceCore i_oInterface) { m_lstApplied.Add(i_oUserContext); }
	}

	public class CConfigurableTestForm : CUIL_ConfigurableForm
	{
		public CConfigurableTestForm(CFormParams i_oParams, CUIS_ConfigurationSourceBase i_oSource) : base(i_oParams, null, i_oSource) {}
	}

	public class CDependendTestForm : CUIL_DependendControlsForm
	{
		public CDependendTestForm(CFormParams i_oParams) : base(i_oParams, null, null) {}

		public XmlDocument ReadXmlConfiguration(CUIF_InterfaceCore i_oInterface) { return GetXmlFormConfiguration(i_oInterface); }
	}

	public class CFieldsTestForm : CUIL_ConfigurableFieldsForm
	{
		public CFieldsTestForm(CFormParams i_oParams, CUIS_FieldsConfigurationSourceBase i_oSource) : base(i_oParams, null, null, i_oSource) {}

		public void CancelCache() { CancelFieldsConfigurationCache(); }
	}

	public class CCapacityManager : CCapacityManagerBase
	{
		public CCapacityManager(int i_nMainPageSize, int i_nLoadedPageSize, string i_sSortingCondition) : base(i_nMainPageSize, i_nLoadedPageSize, i_sSortingCondition, true) {}
	}

	public class LayerTests
	{
		readonly CFormParams m_oParams = new CFormParams();
		readonly CTestUI m_oUI = new CTestUI();

		static CUIF_ActionParams Action(int i_nMessageId, object i_oParam = null, EventArgs i_oArgs = null)
		{
			return new CUIF_ActionParams(i_nMessageId, null, i_oArgs, i_oParam);
		}

		[Fact]
		public void HandleMessage_RunsTasksInRegistrationOrderThenTheEvent_FirstMessageStops_UnknownIdAnswersNull()
		{
			CBaseTestForm oForm = new CBaseTestForm(m_oParams);
			List<string> lstRun = new List<string>();
			CMessage oStop = new CMessage();
			// Two tasks for id 5 with an id 6 task between them and an event last. The test
			// expects the id 5 tasks to run in registration order and the event after them.
			oForm.AddTask(5, (p, i) => { lstRun.Add("A"); return null; });
			oForm.AddTask(6, (p, i) => { lstRun.Add("other"); return null; });
			oForm.AddTask(5, (p, i) => { lstRun.Add("B"); return p.p_oParam as CMessage; });
			oForm.AddEvent(5, (p, i) => { lstRun.Add("event"); return null; });

			Assert.Null(oForm.HandleMessage(Action(5), m_oUI));
			Assert.Equal(new[] { "A", "B", "event" }, lstRun);

			lstRun.Clear();
			// When the second task returns a message, dispatch stops there and the event is
			// skipped.
			Assert.Same(oStop, oForm.HandleMessage(Action(5, oStop), m_oUI));
			Assert.Equal(new[] { "A", "B" }, lstRun);

			lstRun.Clear();
			// An id with no handlers answers null and runs nothing.
			Assert.Null(oForm.HandleMessage(Action(99), m_oUI));
			Assert.Empty(lstRun);
		}

		[Fact]
		public void UserRights_SourceFillsTheContextThenApplyRuns_DirectlyAndByTheRegisteredMessage()
		{
			CUserContextTestForm oForm = new CUserContextTestForm(m_oParams, new CUserContextSource(m_oParams.m_oLog));

			// The source writes rights into the shared context before ApplyUserRights sees it. The
			// message route repeats both steps, leaving two EDIT entries.
			oForm.ReloadUserRights(m_oUI);
			Assert.Equal(new[] { "EDIT" }, m_oParams.m_oUserContext.m_lstRights);
			Assert.Same(m_oParams.m_oUserContext, Assert.Single(oForm.m_lstApplied));

			Assert.Null(oForm.HandleMessage(Action(CUserContextTestForm.def_nReloadRights), m_oUI));
			Assert.Equal(2, oForm.m_lstApplied.Count);
			Assert.Equal(2, m_oParams.m_oUserContext.m_lstRights.Count);
		}

		[Fact]
		public void UserRights_SourceThrows_ErrorLoggedWithItsTextAndRethrown()
		{
			CUserContextSource oSource = new CUserContextSource(m_oParams.m_oLog) { m_oError = new InvalidOperationException("brak bazy") };
			CUserContextTestForm oForm = new CUserContextTestForm(m_oParams, oSource);

			// The same exception object escapes, one log line carries its message, and rights are
			// never applied.
			Assert.Same(oSource.m_oError, Assert.Throws<InvalidOperationException>(() => oForm.ReloadUserRights(m_oUI)));
			Assert.Equal("UIS/UserContext: Błąd ładowania praw operatora: brak bazy", Assert.Single(m_oParams.m_oLog.m_lstErrors));
			Assert.Empty(oForm.m_lstApplied);
		}

		[Fact]
		public void Configuration_ComesFromTheSource_AndAFailingParamIsLoggedAndRethrown()
		{
			CConfigurationSource oSource = new CConfigurationSource(m_oParams.m_oLog);
			CConfigurableTestForm oForm = new CConfigurableTestForm(m_oParams, oSource);

			// The configuration document is the source's own object, and parameter values come
			// from the source's echo.
			Assert.Same(oSource.m_oConfig, oForm.GetConfiguration(m_oUI));
			Assert.Equal("value of Width", oForm.GetControlPreConfigurationParam(m_oUI, "Width"));

			oSource.m_oError = new InvalidOperationException("brak");
			// A throwing parameter source is logged with the parameter id and the exception text,
			// then rethrown.
			Assert.Throws<InvalidOperationException>(() => oForm.GetControlPreConfigurationParam(m_oUI, "Width"));
			Assert.Equal("UIS/Config: Błąd ładowania parametru konfiguracji kontrolki (Width): brak", Assert.Single(m_oParams.m_oLog.m_lstErrors));
		}

		[Fact]
		public void DependencyCleanup_MessageReachesTheUI_AndTheFormReadsTheUIsXml()
		{
			CDependendTestForm oForm = new CDependendTestForm(m_oParams);
			CUIF_ActionParams oAction = Action(CDependendTestForm.CMessages.nDependencyCleanup);

			// The cleanup action object itself reaches the UI.
			Assert.Null(oForm.HandleMessage(oAction, m_oUI));
			Assert.Same(oAction, m_oUI.m_oCleanupParams);
			Assert.Same(m_oUI.m_oXml, oForm.ReadXmlConfiguration(m_oUI));
		}

		[Fact]
		public void FieldsConfiguration_GroupEntryElseDefaultElseNull_TypedGetters_CancelCache()
		{
			CFieldsSource oSource = new CFieldsSource(m_oParams.m_oLog);
			// A null group means the field's default entry. The Edit group overrides Width with a
			// short value.
			oSource.m_oConfig.AddParamToContainer("Name", null, "Width", 10);
			oSource.m_oConfig.AddParamToContainer("Name", null, "Visible", true);
			oSource.m_oConfig.AddParamToContainer("Name", "Edit", "Width", (short) 20);
			CFieldsTestForm oForm = new CFieldsTestForm(m_oParams, oSource);

			IFieldsFormConfiguration oConfig = oForm.GetFieldsConfiguration(m_oUI);
			int nWidth;
			// A matching group entry wins, an unknown group falls back to the default entry, and
			// an unknown field gives null.
			Assert.True(oConfig.GetConfig("Name", "Edit").GetInt("Width", out nWidth));
			Assert.Equal(20, nWidth);
			Assert.True(oConfig.GetConfig("Name", "View").GetInt("Width", out nWidth));
			Assert.Equal(10, nWidth);
			Assert.Null(oConfig.GetConfig("Missing", "Edit"));

			IFieldConfiguration oDefault = oConfig.GetConfig("Name", null);
			bool bVisible;
			short nShort;
			string sText;
			Assert.True(oDefault.GetBool("Visible", out bVisible) && bVisible);
			// The typed getters are expected to fail when types differ, with an int Width read as
			// short or string, and when the key is missing.
			Assert.False(oDefault.GetShort("Width", out nShort));
			Assert.False(oDefault.GetString("Width", out sText));
			Assert.False(oDefault.GetBool("Missing", out bVisible));

			// Cancelling reaches the source's CancelCache override exactly once.
			oForm.CancelCache();
			Assert.Equal(1, oSource.m_nCancelled);
		}

		[Fact]
		public void CapacityManager_ReportsLoadedPageOverMainPage_NegativeSize_EmptySortCondition()
		{
			// The using block removes the recorder from the global Trace list when the test ends.
			using (CTraceRecorder oTrace = new CTraceRecorder())
			{
				// A main page of 1000 over a loaded page of 100 writes nothing. Swapping the sizes
				// writes a text naming both, each negative size is reported separately, and an
				// empty sort condition is reported too.
				new CCapacityManager(1000, 100, "Id");
				Assert.Equal("", oTrace.m_oText.ToString());

				new CCapacityManager(100, 1000, "Id");
				Assert.Contains("Ramka podstawowa(100) < Ramka doładowywana(1000)", oTrace.m_oText.ToString());

				oTrace.m_oText.Clear();
				new CCapacityManager(-1, -2, "Id");
				Assert.Contains("Wartość ujemna(-1)", oTrace.m_oText.ToString());
				Assert.Contains("Wartość ujemna(-2)", oTrace.m_oText.ToString());

				oTrace.m_oText.Clear();
				new CCapacityManager(1000, 100, "");
				Assert.Contains("Łańcuch jest pusty", oTrace.m_oText.ToString());
			}
		}
	}
}
