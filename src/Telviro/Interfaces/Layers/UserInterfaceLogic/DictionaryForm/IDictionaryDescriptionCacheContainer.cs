/*
 * Cache of dictionary code descriptions. Definitions and loaded data go in, and descriptions are
 * looked up by dictionary id, key and parameter key part.
 */
namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm
{
	/// <summary>
	/// Cache opisów kodów słowników
	/// </summary>
	public interface IDictionaryDescriptionCacheContainer
	{
		void SetDictionaryDefinition(IDictionaryDefinition i_oDefinition);
		void LoadDictionaryData(IUIL_DictionaryData i_oDictionaryData, string i_sDictParamsKeyPart);
		string GetDescription(string i_sDictionaryId, object i_oKey, string i_sDictParamsKeyPart);
	}
}
