/*
 * Adds dictionary (lookup list) handling to a configurable-fields form: loading dictionary
 * definitions, loading dictionary data into the form, and resolving code descriptions through a
 * shared description cache. The constructor registers a reload task for the nReloadDictionary
 * message and an event handler for nLoadDictionaryDescription, and both paths meet in
 * LoadDictionary. Definitions must be loaded first, through the public LoadDictionaryDefinitions,
 * because both LoadDictionary and the description handler look them up in
 * m_oDictionaryDefinitions. Every fetch from the data source builds a CDictionaryParams, and the
 * string of those params is the key under which data and descriptions are cached.
 */
using System;

using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Components.ControlsBase;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;
using Telviro.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Common.CommonControls.Base;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;
using Telviro.Interfaces.Common.CommonControls.Base;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm
{
    public abstract class CUIL_DictionaryForm : CUIL_ConfigurableFieldsForm
    {
        /// <summary>
        /// Message IDs of this layer take the block from -599 to -500, and the new constants hide
        /// the parent's limits so that each layer checks its own block.
        /// </summary>
        public class CMessages : CUIL_ConfigurableFieldsForm.CMessages
        {
            protected new const int def_nMaxMessageId = -500;
            protected new const int def_nMinMessageId = -599;

            public const int nReloadDictionary = def_nMaxMessageId;
            public const int nLoadDictionaryDescription = -501;

            /// <summary>
            /// Asserts that this block lies wholly below the parent's block (the maximum, -500,
            /// must be less than the parent's minimum) and that both IDs, -500 and -501, fall
            /// within -599..-500.
            /// </summary>
            public static void CheckRange()
            {
                bool bError = def_nMaxMessageId >= CUIL_ConfigurableFieldsForm.CMessages.def_nMinMessageId;
                CUfxAssert.Assert(!bError, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
                bError = !(def_nMinMessageId <= nLoadDictionaryDescription && nLoadDictionaryDescription <= def_nMaxMessageId
                    && def_nMinMessageId <= nReloadDictionary && nReloadDictionary <= def_nMaxMessageId);
                CUfxAssert.Assert(!bError, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
            }
        }

        /// <summary>
        /// Task that runs ReloadDictionary when the nReloadDictionary message arrives; it is
        /// created and registered in the constructor.
        /// </summary>
        private readonly CUIL_ReloadDictionaryTask m_oReloadDictionaryTask;

        private readonly bool m_bReloadDictionaryDefinitions;
        private readonly bool m_bUseDictionaryDescriptionCache;

        /// <summary>
        /// Null until definitions are first loaded, and reset to null when the form reports no
        /// dictionaries; it is replaced only when a reload returns definitions that differ.
        /// </summary>
        private CDictionaryDefinitionsContainer m_oDictionaryDefinitions;
        private CUIS_DictionarySourceBase m_oDictionarySource;

        /// <summary>
        /// Description cache taken from the form parameters, which must implement
        /// ICommonFormParams_Dictionary; used only when m_bUseDictionaryDescriptionCache is set.
        /// </summary>
        private readonly IDictionaryDescriptionCacheContainer m_oDescriptionsCache;

        /// <summary>
        /// Set only while GetGeneralDictionaryParams runs, so that derived code called during that
        /// step can read them through p_oDictionaryParamsSender and p_sDictionaryId.
        /// </summary>
        private object m_oDictionaryParamsSender;

        private string m_sDictionaryId;

        protected CUIL_DictionaryForm(
            ICommonFormParamsBase i_oCommonFormParams,
            CUIS_UserContextSourceBase i_oUserContextSource,
            CUIS_ConfigurationSourceBase i_oConfigurationSource,
            CUIS_FieldsConfigurationSourceBase i_oFieldsConfigurationSource,
            bool i_bReloadDictionaryDefinitions,
            bool i_bUseDictionaryDescriptionCache,
            CUIS_DictionarySourceBase i_oDictionarySource
            )
            : base(i_oCommonFormParams, i_oUserContextSource, i_oConfigurationSource, i_oFieldsConfigurationSource)
        {
            // A failed cast leaves m_oDescriptionsCache null, which the assertion below reports.
            ICommonFormParams_Dictionary oCommonFormParams = i_oCommonFormParams as ICommonFormParams_Dictionary;
            CUfxAssert.IsNotNull(oCommonFormParams);

            if (oCommonFormParams != null)
                m_oDescriptionsCache = oCommonFormParams.GetDescriptionCache();
            CUfxAssert.IsNotNull(m_oDescriptionsCache);

            m_oDictionarySource = i_oDictionarySource;

            m_bReloadDictionaryDefinitions = i_bReloadDictionaryDefinitions;
            m_bUseDictionaryDescriptionCache = i_bUseDictionaryDescriptionCache;

            m_oReloadDictionaryTask = new CUIL_ReloadDictionaryTask(ReloadDictionary);

            m_oReloadDictionaryTask.RegisterReloadDictionaryMessageId(CMessages.nReloadDictionary);

            RegisterTask(m_oReloadDictionaryTask);

            // rejestracja zdarzenia ładowania opisu
            RegisterEvent(CMessages.nLoadDictionaryDescription, OnLoadDictionaryDescription);
        }

        /// <summary>
        /// For a derived class that passed a null source to the constructor: the assertions require
        /// that no source was set yet and that the new one is not null.
        /// </summary>
        protected virtual void Ctor_RegisterDictionarySource(CUIS_DictionarySourceBase i_oDictionarySource)
        {
            CUfxAssert.IsNull(m_oDictionarySource);
            CUfxAssert.IsNotNull(i_oDictionarySource);

            m_oDictionarySource = i_oDictionarySource;
        }

        /// <summary>
        /// Builds query parameters for one dictionary, seeded with the definition's query. With
        /// i_bLoadFormParams the form fills the values of the definition's form parameters;
        /// otherwise each name is added with a null value. General parameters are then added by the
        /// dictionary source.
        /// </summary>
        protected virtual CDictionaryParams LoadDictionary_GetDictionaryParams(object i_oSender, CUIF_InterfaceCore i_oInterface, IDictionaryDefinition i_oDefinition, bool i_bLoadFormParams)
        {
            CUfxAssert.IsNotNull(i_oDefinition);

            CDictionaryParams oParams = new CDictionaryParams(i_oDefinition, i_oDefinition.p_sQuery);

            string[] sarrFormParams = i_oDefinition.p_sarrFormParams;
            CUfxAssert.IsNotNull(sarrFormParams);

            if (i_bLoadFormParams)
            {
                IUIF_DictionaryForm oIntrf = InterfaceCast_DictionaryForm(i_oInterface);
                oIntrf.GetDictionaryParams(sarrFormParams, oParams);
            }
            else
            {
                for (int nInd = 0; nInd < sarrFormParams.Length; nInd++)
                    oParams.AddParam(sarrFormParams[nInd], null);
            }

            try
            {
                // The finally block clears sender and ID even when the source throws, so the
                // values never outlive this call.
                m_oDictionaryParamsSender = i_oSender;
                m_sDictionaryId = i_oDefinition.p_sDictionaryId;
                GetGeneralDictionaryParams(i_oInterface, i_oDefinition.p_sDictionaryId, i_oDefinition.p_sarrGeneralParams, oParams);

            }
            finally
            {
                m_oDictionaryParamsSender = null;
                m_sDictionaryId = null;
            }

            return oParams;
        }

        protected static IUIF_DictionaryForm InterfaceCast_DictionaryForm(IUIF_InterfaceCore i_oInterface)
        {
            IUIF_DictionaryForm oIntrf = i_oInterface as IUIF_DictionaryForm;
            CUfxAssert.IsNotNull(oIntrf);
            return oIntrf;
        }

        /// <summary>
        /// Public entry that runs the same reload as the nReloadDictionary message.
        /// </summary>
        public CMessage ReloadDictionaryData(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
        {
            return ReloadDictionary(i_oActionParams, i_oInterface);
        }

        // ładuje definicje kolumn wszystkich słowników
        public void LoadDictionaryDefinitions(CUIF_InterfaceCore i_oInterface)
        {
            LoadDictionaryDefinitions(i_oInterface, null);
        }

        protected CDictionaryDefinitionsContainer GetDictionaryDefinitions(CUIF_InterfaceCore i_oInterface, string[] i_sarrDictionaryIdList, string i_sRequestedDictionaryId)
        {
            return m_oDictionarySource.LoadDictionaryDefinitions(i_oInterface, i_sarrDictionaryIdList, i_sRequestedDictionaryId);
        }

        protected IUIL_DictionaryData GetDictionaryData(CUIF_InterfaceCore i_oInterface, CDictionaryParams i_oParams)
        {
            return m_oDictionarySource.LoadDictionaryData(i_oInterface, i_oParams);
        }

        /// <summary>
        /// Builds an ad hoc definition through the source and returns params whose form parameters
        /// carry null values, because form values are not loaded here.
        /// </summary>
        protected CDictionaryParams CreateDictionaryParams(object i_oSender, CUIF_InterfaceCore i_oInterface, string i_sDictId, string i_sQuery, bool i_bShowDescription, int i_nDisplayColumn)
        {
            IDictionaryDefinition oDef = m_oDictionarySource.MakeDictionaryDefinition(i_sDictId, i_sQuery, i_bShowDescription, i_nDisplayColumn);
            return LoadDictionary_GetDictionaryParams(i_oSender, i_oInterface, oDef, false);
        }

        protected object p_oDictionaryParamsSender
        {
            get { return m_oDictionaryParamsSender; }
        }

        protected string p_sDictionaryId
        {
            get { return m_sDictionaryId; }
        }

        // obsługa zdarzenia ładowania opisów
        private CMessage OnLoadDictionaryDescription(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
        {
            CUfxAssert.IsNotNull(i_oActionParams);
            CUfxAssert.IsNotNull(i_oInterface);

            //gdy nie mają być wykorzystywane opisy kodów słowników to nie nie robimy
            if (!m_bUseDictionaryDescriptionCache)
                return null;

            CDictionaryDescriptionLoaderEventArgs oEventArgs = i_oActionParams.p_oEventArgs as CDictionaryDescriptionLoaderEventArgs;
            if (oEventArgs == null)
            {
                CUfxAssert.Impossible("i_oActionParams.p_oEventArgs as CDictionaryDescriptionLoaderEventArgs == null");
                return null;
            }

            // pobranie definicji słownika
            IDictionaryDefinition oDictionaryDefinition = m_oDictionaryDefinitions.GetDefinition(oEventArgs.p_sDictionaryId);
            CUfxAssert.IsNotNull(oDictionaryDefinition);

            if (!oDictionaryDefinition.p_bShowDescription)
            {
                CUfxAssert.IsNotNull(oEventArgs.p_oCode);
                oEventArgs.p_sDescription = oEventArgs.p_oCode.ToString();
                return null;
            }

            //Sprawdzenie czy słownik posiada parametry
            bool bHasParams = false;

            // Params are built only when the definition has form or general parameters; otherwise
            // the first cache lookup uses a null params string.
            if (oDictionaryDefinition.p_sarrFormParams != null && oDictionaryDefinition.p_sarrFormParams.Length > 0)
                bHasParams = true;
            else if (oDictionaryDefinition.p_sarrGeneralParams != null && oDictionaryDefinition.p_sarrGeneralParams.Length > 0)
                bHasParams = true;

            //Jeżeli są parametry to ładujemy je do definicji słownika
            CDictionaryParams oParams = null;

            if (bHasParams)
                oParams = LoadDictionary_GetDictionaryParams_Real(i_oActionParams, i_oInterface, oDictionaryDefinition);

            string sParams = null;

            if (oParams != null)
                sParams = oParams.GetParamsString();

            // pobranie opisu 
            string sDescription = m_oDescriptionsCache.GetDescription(oEventArgs.p_sDictionaryId, oEventArgs.p_oCode, sParams);

            // jeżeli nie ma opisu to ładujemy słownik i ponownie go próbujemy pobrać z cache'a
            if (sDescription == null)
            {
                if (oParams == null)
                    oParams = LoadDictionary_GetDictionaryParams_Real(i_oActionParams, i_oInterface, oDictionaryDefinition);

                LoadDictionary(i_oActionParams, i_oInterface, oEventArgs.p_sDictionaryId, true, oParams);

                sDescription = m_oDescriptionsCache.GetDescription(oEventArgs.p_sDictionaryId, oEventArgs.p_oCode, oParams.GetParamsString());
            }

            oEventArgs.p_sDescription = sDescription;

            return null;
        }

        /// <summary>
        /// Handler of the reload task: the form names the dictionary to reload, definitions are
        /// refreshed first if the constructor enabled it, and the fresh data is then pushed to the
        /// form.
        /// </summary>
        private CMessage ReloadDictionary(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
        {
            IUIF_DictionaryForm oIntrf = InterfaceCast_DictionaryForm(i_oInterface);

            string sDictionaryId = oIntrf.GetDictionaryId(i_oActionParams);

            if (m_bReloadDictionaryDefinitions)
                LoadDictionaryDefinitions(i_oInterface, sDictionaryId);

            LoadDictionary(i_oActionParams, i_oInterface, sDictionaryId, false, null);

            return null;
        }

        /// <summary>
        /// A null ID is the initial load and asserts that nothing is loaded yet; a non-null ID is a
        /// reload and asserts that definitions already exist. The form's full ID list is always
        /// passed to the source along with the requested ID.
        /// </summary>
        private void LoadDictionaryDefinitions(CUIF_InterfaceCore i_oInterface, string i_sRequestedDictionary)
        {
            CUfxAssert.IsNotNull(i_oInterface);

            if (i_sRequestedDictionary == null)
            {
                CUfxAssert.IsNull(m_oDictionaryDefinitions, "Definicje słowników są już załadowane");
            }
            else
            {
                CUfxAssert.IsNotNull(m_oDictionaryDefinitions, "Brak definicji słowników - albo ich nie załadowano, albo zgłoszenie przeładowania słownika jest błędne");
            }

            IUIF_DictionaryForm oIntrf = InterfaceCast_DictionaryForm(i_oInterface);

            string[] sarrDictionaryIdList = oIntrf.GetDictionaryIdList();
            // A form with no dictionaries clears the definitions and skips the source and the
            // cache.
            if (sarrDictionaryIdList == null || sarrDictionaryIdList.Length == 0)
            {
                CUfxAssert.IsNull(m_oDictionaryDefinitions, "Formatka zgłasza, że nie ma słowników, a ich definicje zostały wcześniej pobrane");
                m_oDictionaryDefinitions = null;
                return;
            }

            // wykwerendowanie definicji kolumn
            CDictionaryDefinitionsContainer oPossibleDictionaryDefinitions = GetDictionaryDefinitions(i_oInterface, sarrDictionaryIdList, i_sRequestedDictionary);
            CUfxAssert.IsNotNull(oPossibleDictionaryDefinitions);

            // porównanie istniejących definicji z nowymi
            if (m_oDictionaryDefinitions != null)
            {
                if (m_oDictionaryDefinitions.CompareDefinitions(oPossibleDictionaryDefinitions))
                    return;
            }

            m_oDictionaryDefinitions = oPossibleDictionaryDefinitions;

            oIntrf.ApplyDictionaryDefinitions(m_oDictionaryDefinitions);

            //Załadowanie definicji słowników do cache'a
            if (!m_bUseDictionaryDescriptionCache)
                return;

            // Each definition is registered in the description cache, which matters for later
            // description lookups.
            foreach (IDictionaryDefinition oDef in m_oDictionaryDefinitions)
            {
                m_oDescriptionsCache.SetDictionaryDefinition(oDef);
            }
        }

        /// <summary>
        /// When i_oParams is null, the params are built from the stored definition with form values
        /// and the action's sender. With i_bLoadToCacheOnly the data goes only to the cache (if it
        /// is enabled), keyed by the params string.
        /// </summary>
        private void LoadDictionary(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface, string i_sRequestedDictionary, bool i_bLoadToCacheOnly, CDictionaryParams i_oParams)
        {
            CUfxAssert.IsNotNull(i_oActionParams);
            CUfxAssert.IsNotNull(i_oInterface);
            CUfxAssert.StringNotEmpty(i_sRequestedDictionary);

            CDictionaryParams oParams = i_oParams;

            if (oParams == null)
            {
                IDictionaryDefinition oDefinition = m_oDictionaryDefinitions.GetDefinition(i_sRequestedDictionary);
                object oSender = i_oActionParams.p_oSender;

                oParams = LoadDictionary_GetDictionaryParams(oSender, i_oInterface, oDefinition, true);
                CUfxAssert.IsNotNull(oParams);
            }

            IUIL_DictionaryData oDictionaryData = GetDictionaryDataPrv(i_oInterface, oParams);
            CUfxAssert.IsNotNull(oDictionaryData);

            if (!i_bLoadToCacheOnly)
            {
                IUIF_DictionaryForm oIntrf = InterfaceCast_DictionaryForm(i_oInterface);
                oIntrf.SetDictionaryData(i_oActionParams, oDictionaryData);
            }

            if (!m_bUseDictionaryDescriptionCache)
            {
                return;
            }

            m_oDescriptionsCache.LoadDictionaryData(oDictionaryData, oParams.GetParamsString());
        }

        private CDictionaryParams LoadDictionary_GetDictionaryParams_Real(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface, IDictionaryDefinition i_oDefinition)
        {
            return LoadDictionary_GetDictionaryParams(i_oActionParams.p_oSender, i_oInterface, i_oDefinition, true);
        }

        private void GetGeneralDictionaryParams(CUIF_InterfaceCore i_oInterface, string i_sDictionaryId, string[] i_sarrParamsIds, CDictionaryParams io_oDictionaryParams)
        {
            m_oDictionarySource.LoadGeneralDictionaryParams(i_oInterface, i_sDictionaryId, i_sarrParamsIds, io_oDictionaryParams);
        }

        /// <summary>
        /// Any exception from the source is reported to the form and replaced with data built on an
        /// empty DataTable, so callers always receive a non-null result.
        /// </summary>
        private IUIL_DictionaryData GetDictionaryDataPrv(CUIF_InterfaceCore i_oInterface, CDictionaryParams i_oParams)
        {
            try
            {
                return GetDictionaryData(i_oInterface, i_oParams);
            }
            catch (Exception ex)
            {
                IUIF_DictionaryForm oIntrf = InterfaceCast_DictionaryForm(i_oInterface);
                oIntrf.SignalDictionaryLoadingError(ex);

                return new CDictionaryData(i_oParams, new System.Data.DataTable());
            }
        }
    }
}
