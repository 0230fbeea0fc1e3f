/*
 * Contract a dictionary form view implements. It lists the dictionary ids it uses, accepts the
 * loaded definitions, names the dictionary for an action, fills parameters, receives dictionary
 * data and reports loading errors.
 */
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm
{
	public interface IUIF_DictionaryForm
	{
		string[] GetDictionaryIdList();

		void ApplyDictionaryDefinitions( CDictionaryDefinitionsContainer i_oDictionaryDefs );

		string GetDictionaryId( CUIF_ActionParams i_oActionParams );

		void GetDictionaryParams( string[] i_sarrFormParamsIds, CDictionaryParams io_oDictionaryParams );

		void SetDictionaryData( CUIF_ActionParams i_oActionParams, IUIL_DictionaryData i_oDictionaryData );

		void SignalDictionaryLoadingError( System.Exception i_oException );
	}
}
