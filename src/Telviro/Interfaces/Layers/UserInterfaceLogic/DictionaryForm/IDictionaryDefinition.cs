/*
 * Describes a dictionary: its query, form and general parameter ids, and how it compares with
 * another definition. The _Ufx variant can compare while ignoring the show-description flag.
 */
using Telviro.Interfaces.Common.CommonControls.Base;

namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm
{
	/// <summary>
	/// Definicja słownika
	/// </summary>
	public interface IDictionaryDefinition : IDictionaryDataCore
	{
		string p_sQuery { get; }
		string[] p_sarrFormParams { get; }
		string[] p_sarrGeneralParams { get; }

		bool Compare(IDictionaryDefinition i_oDefinition);
	}

	public interface IDictionaryDefinition_Ufx : IDictionaryDefinition
	{
		bool CompareExceptShowDescription(IDictionaryDefinition i_oDefinition);
	}
}
