using System.Data;

namespace Telviro.Interfaces.Common.CommonControls.Base
{
	/// <summary>
	/// Podstawowe dane słownika
	/// </summary>
	public interface IDictionaryDataCore
	{
		string p_sDictionaryId { get; }
		bool p_bShowDescription { get; }
		int p_nDisplayColumn { get; }
	}

	/// <summary>
	/// Dane słownika
	/// </summary>
	public interface IDictionaryData : IDictionaryDataCore
	{
		DataTable p_dtDictionary { get; }
	}
}
