using System.Text;
using System.Data;
using System.Collections;

using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;

using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.BasicTypes;


namespace Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm
{
/// <summary> Klasa przechowuje definicję tablica odpowiedników wybranego solownika, oraz odpowiednik
///			  zamiany pomiędzy wartościami kluczy a opisem odpowiadającym kluczowi.</summary>
/// <remarks> Klasa tworzona jest na żądanie, i jest nieznana klientom klasy
///			  <see cref = "CDictionaryDescriptionCacheContainer" /></remarks>
internal class CDictionaryDescriptionCache
{
	//
	// Metody publiczne
	//

	public void
	SetDictionaryDefinition(IDictionaryDefinition i_oDefinition)
	{
		CUfxAssert.IsNotNull(i_oDefinition);

		if(i_oDefinition == null)
			return;

		if(m_oDefinition == null)
		{
			SetDictionaryDefinitionPrv(i_oDefinition);
			return;
		}

		// The same instance is never processed again, so the existing cache is kept.
		if(object.ReferenceEquals(i_oDefinition, m_oDefinition))
			return;

		// When definitions differ only in p_bShowDescription, the stored definition stays. A
		// definition that only turns descriptions off therefore keeps the current cache.
		bool bDifferentDefinition = false;

		// Sprawdza czy definicje sa różne (poza flagą p_bShowDescription)
		IDictionaryDefinition_Ufx oDictDef_Ufx = m_oDefinition as IDictionaryDefinition_Ufx;
		CUfxAssert.IsNotNull(oDictDef_Ufx);
		if(oDictDef_Ufx != null)
			bDifferentDefinition = !oDictDef_Ufx.CompareExceptShowDescription(i_oDefinition);

		// Jeżeli są różne, ustawia nową definicję.
		if(bDifferentDefinition)
			SetDictionaryDefinitionPrv(i_oDefinition);

		// Jeżeli cache opisów nie został jeszcze zbudowany, a opisy są potrzebne,
		// ustawia definicję ponownie, co powoduje zbudowanie cache opisów.
		if(m_htDescriptionCache == null && i_oDefinition.p_bShowDescription)
			SetDictionaryDefinitionPrv(i_oDefinition);
	}

	public void
	LoadDictionaryData(IUIL_DictionaryData i_oDictionaryData, string i_sDictParamsKeyPart)
	{
		CUfxAssert.IsNotNull(i_oDictionaryData);

		if(i_oDictionaryData == null)
			return;

		// Jeżeli cache nie istnieje, wychodzi.
		if(m_htDescriptionCache == null)
			return;

		DataTable dtDictionary = i_oDictionaryData.p_dtDictionary;
		CUfxAssert.IsNotNull(dtDictionary);

		if(dtDictionary == null)
			return;

		// Rows are cached in table order. A later row with the same key overwrites an earlier one.
		for(int i_row = 0; i_row < dtDictionary.Rows.Count; i_row++)
			LoadDictionaryData_Row(dtDictionary.Rows[i_row], i_sDictParamsKeyPart);
	}

	public string
	GetDescription(object i_oKey, string i_sDictParamsKeyPart)
	{
		CUfxAssert.IsNotNull(i_oKey);

		// Null is returned both when descriptions are disabled and when the key is unknown.
		if(m_htDescriptionCache == null)
			return null;

		string sKey = CreateKey(i_oKey, i_sDictParamsKeyPart);

		if(m_htDescriptionCache.ContainsKey(sKey))
		{
			return (string) m_htDescriptionCache[sKey];
		}

		// Klucz dla niego nie zaimplementowany (nieznany)
		return null;
	}


	//
	// Metody prywatne
	//

	private void
	SetDictionaryDefinitionPrv(IDictionaryDefinition i_oDefinition)
	{
		CUfxAssert.IsNotNull(i_oDefinition);

		m_oDefinition = i_oDefinition;

		// Every call discards the previous cache. Descriptions must be loaded again after a
		// definition change.
		if(m_oDefinition.p_bShowDescription)
			m_htDescriptionCache = new Hashtable(50);
		else
			m_htDescriptionCache = null;
	}

	private void
	LoadDictionaryData_Row(DataRow i_oRow, string i_sDictParamsKeyPart)
	{
		CUfxAssert.IsNotNull(i_oRow);

		if(i_oRow == null)
			return;

		// Column 0 holds the key and column 1 the description. The key's ToString form is used for
		// lookup.
		object oKey		= i_oRow[0];
		string sDescription	= i_oRow[1].ToString();
		string sKey = CreateKey(oKey, i_sDictParamsKeyPart);

		// Odpowiednik już jest, i zostanie zamieniony (modyfikacja).
		if(m_htDescriptionCache.ContainsKey(sKey))
			m_htDescriptionCache[sKey] = sDescription;
		else	// Odpowiednik nie istnieje i dodaje odpowiednik do drzewa (dodanie).
			m_htDescriptionCache.Add(sKey, sDescription);
	}

	private static string
	CreateKey(object i_oKey, string i_sDictParamsKeyPart)
	{
		string sKey = i_oKey.ToString();

		// Without a parameter part, the bare key is used. For example, key 5 with part "A" gives
		// "5_A", while key 5 with an empty part gives "5".
		if(CStringExt.IsNullOrEmpty(i_sDictParamsKeyPart))
			return sKey;

		StringBuilder builder = new StringBuilder(300);
		builder.Append(sKey);
		builder.Append("_");
		builder.Append(i_sDictParamsKeyPart);

		return builder.ToString();
	}


	//
	// Dane prywatne
	//

	private IDictionaryDefinition	m_oDefinition	= null;

	/// <summary> Cache z klasami opisu </summary>
	private Hashtable		m_htDescriptionCache	= null;
}
}
