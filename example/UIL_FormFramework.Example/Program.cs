/*
 * A console demo that drives a validating dictionary form through its message interface.
 * CFormParams supplies the log and the description cache. CDictionarySource serves two in-memory
 * dictionaries, COUNTRY and UNIT. CConsoleInterface stands in for the UI: it prints definitions
 * and rows and validates one name field. Main builds the form around these objects and sends it
 * messages in a fixed order: load definitions, reload UNIT, look up two country descriptions, then
 * validate a filled and an empty name.
 */
using System;
using System.Data;
using Telviro.Common.Components.ControlsBase;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm;
using Telviro.Common.Layers.UserInterfaceLogic.ValidatingForm;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;

namespace UIL_FormFramework.Example
{
	/// <summary>
	/// Log aplikacji na konsolę
	/// </summary>
	class CConsoleLog : IApplicationLogCore
	{
		/// <summary>
		/// Writes each error to standard error as "layer/module: message", so a call with ("UIL",
		/// "Dict", "x") prints "UIL/Dict: x".
		/// </summary>
		public void LogError(string i_sLayer, string i_sModule, string i_sMessage)
		{
			Console.Error.WriteLine("{0}/{1}: {2}", i_sLayer, i_sModule, i_sMessage);
		}
	}

	class CFormParams : ICommonFormParams_Dictionary
	{
		/// <summary>
		/// Each CFormParams creates its own log and description cache once and returns the same
		/// instances on every access, so everything sharing these params shares one cache.
		/// </summary>
		private readonly IApplicationLogCore m_oLog = new CConsoleLog();
		private readonly IDictionaryDescriptionCacheContainer m_oCache = new CDictionaryDescriptionCacheContainer();

		public IApplicationLogCore p_oApplicationLogCore { get { return m_oLog; } }
		public IDictionaryDescriptionCacheContainer GetDescriptionCache() { return m_oCache; }
	}

	/// <summary>
	/// Słowniki w pamięci: kraje (z opisami) i jednostki
	/// </summary>
	class CDictionarySource : CUIS_DictionarySourceBase
	{
		/// <summary>
		/// The false flag goes to CUIS_Base as its multi-language setting.
		/// </summary>
		public CDictionarySource(IApplicationLogCore i_oLog) : base(i_oLog, false) {}

		protected override IDictionaryDefinition GetDictionaryDefinition(CUIF_InterfaceCore i_oInterface, string i_sDictionaryId, bool i_bRequestedDictionary)
		{
			// Every dictionary id gets a definition built the same way. The query is "select *
			// from " followed by the id, and the display column is 1. Descriptions are shown only
			// for COUNTRY.
			return CreateDictionaryDefinition(i_sDictionaryId, "select * from " + i_sDictionaryId, i_sDictionaryId == "COUNTRY", 1);
		}

		protected override IUIL_DictionaryData GetDictionaryData(CUIF_InterfaceCore i_oInterface, CDictionaryParams i_oParams)
		{
			DataTable dtDictionary = new DataTable(i_oParams.p_sDictionaryId);
			dtDictionary.Columns.Add("Code", typeof(string));
			dtDictionary.Columns.Add("Name", typeof(string));
			// Only the exact id "COUNTRY" gets country rows; any other id, not only UNIT, falls
			// through to the unit rows.
			if (i_oParams.p_sDictionaryId == "COUNTRY")
			{
				dtDictionary.Rows.Add("PL", "Polska");
				dtDictionary.Rows.Add("DE", "Niemcy");
			}
			else
			{
				dtDictionary.Rows.Add("KG", "kilogram");
				dtDictionary.Rows.Add("SZT", "sztuka");
			}
			return new CDictionaryData(i_oParams, dtDictionary);
		}

		protected override object GetGeneralDictionaryParam(IUIF_InterfaceCore i_oInterface, string i_sDictionaryId, string i_sParamId)
		{
			return null;
		}

		protected override IDictionaryDefinition CreateDictionaryDefinition(string i_sDictId, string i_sQuery, bool i_bShowDescription, int i_nDisplayColumn)
		{
			return new CDictionaryDefinition(i_sDictId, i_bShowDescription, i_nDisplayColumn, i_sQuery, null, null);
		}
	}

	/// <summary>
	/// Interfejs użytkownika na konsoli: jedno pole z nazwą i dwa słowniki
	/// </summary>
	class CConsoleInterface : CUIF_InterfaceCore, IUIF_DictionaryForm, IUIF_ValidatingForm
	{
		public string m_sName;

		public string[] GetDictionaryIdList() { return new[] { "COUNTRY", "UNIT" }; }
		/// <summary>
		/// The dictionary id travels in p_oParam, so a message whose parameter is not a string
		/// fails this cast. Main's reload message passes "UNIT" here.
		/// </summary>
		public string GetDictionaryId(CUIF_ActionParams i_oActionParams) { return (string) i_oActionParams.p_oParam; }
		public void GetDictionaryParams(string[] i_sarrFormParamsIds, CDictionaryParams io_oDictionaryParams) {}
		public void SignalDictionaryLoadingError(Exception i_oException) { Console.WriteLine("dictionary error: " + i_oException.Message); }

		public void ApplyDictionaryDefinitions(CDictionaryDefinitionsContainer i_oDictionaryDefs)
		{
			foreach (IDictionaryDefinition oDefinition in i_oDictionaryDefs)
			{
				Console.WriteLine("definition: {0} (descriptions: {1})", oDefinition.p_sDictionaryId, oDefinition.p_bShowDescription);
			}
		}

		public void SetDictionaryData(CUIF_ActionParams i_oActionParams, IUIL_DictionaryData i_oDictionaryData)
		{
			foreach (DataRow drRow in i_oDictionaryData.p_dtDictionary.Rows)
			{
				Console.WriteLine("{0} row: {1} = {2}", i_oDictionaryData.p_sDictionaryId, drRow[0], drRow[1]);
			}
		}

		public CMessage ValidateControls(int i_nValidatingMessageId)
		{
			// A null or empty name yields a fresh CMessage, and a non-empty name yields null. Main
			// therefore sees "message returned" for "" and "no message" for "Jan".
			return string.IsNullOrEmpty(m_sName) ? new CMessage() : null;
		}

		public void CheckControlsErrorsAfterValidation() {}
		public void ResetControlsValidation() {}
		public void EndCurrentEdit() {}
	}

	class CExampleForm : CUIL_ValidatingForm
	{
		public CExampleForm(ICommonFormParamsBase i_oParams, CUIS_DictionarySourceBase i_oDictionarySource)
			: base(i_oParams, null, null, null, false, true, i_oDictionarySource) {}
	}

	static class CProgram
	{
		static void Main()
		{
			CFormParams oParams = new CFormParams();
			// The data source is given the same log that the form params expose, so both layers
			// report through one CConsoleLog.
			CExampleForm oForm = new CExampleForm(oParams, new CDictionarySource(oParams.p_oApplicationLogCore));
			CConsoleInterface oInterface = new CConsoleInterface();

			// 1. definicje słowników
			oForm.LoadDictionaryDefinitions(oInterface);

			// 2. przeładowanie słownika
			oForm.HandleMessage(new CUIF_ActionParams(CExampleForm.CMessages.nReloadDictionary, null, null, "UNIT"), oInterface);

			// 3. opisy kodów
			foreach (string sCode in new[] { "PL", "DE" })
			{
				// Each request names a dictionary and a code, and starts with no description.
				CDictionaryDescriptionLoaderEventArgs oArgs = new CDictionaryDescriptionLoaderEventArgs("COUNTRY", sCode);
				oForm.HandleMessage(new CUIF_ActionParams(CExampleForm.CMessages.nLoadDictionaryDescription, null, oArgs, null), oInterface);
				// The description is read back from the same args object after dispatch, because
				// whichever handler processes the message writes its result into p_sDescription.
				Console.WriteLine("description of {0}: {1}", sCode, oArgs.p_sDescription);
			}

			// 4. walidacja z wypełnionym i pustym polem
			foreach (string sName in new[] { "Jan", "" })
			{
				// The interface field is set before each dispatch, because ValidateControls reads
				// it during HandleMessage.
				oInterface.m_sName = sName;
				CMessage oMessage = oForm.HandleMessage(new CUIF_ActionParams(CExampleForm.CMessages.nValidateForm, null, null, null), oInterface);
				Console.WriteLine("validation with name '{0}': {1}", sName, oMessage == null ? "no message" : "message returned");
			}
		}
	}
}
