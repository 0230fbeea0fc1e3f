/*
 * Keeps one CDictionaryDescriptionCache per dictionary id in a Hashtable and forwards definition,
 * data-loading and description calls to the entry for that id. Only SetDictionaryDefinition
 * creates entries. LoadDictionaryData and GetDescription just look up an entry, so a definition
 * must be registered for an id before its data is loaded or its descriptions are read.
 */
using System.Collections;

using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;

using Telviro.Common.Base.CoreUtils;


namespace Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm
{
public class CDictionaryDescriptionCacheContainer: IDictionaryDescriptionCacheContainer
{
	//
	// Konstruktory
	//

	//
	// Metody publiczne
	//

	public void
	SetDictionaryDefinition(IDictionaryDefinition i_oDefinition)
	{
		CUfxAssert.IsNotNull(i_oDefinition);

		if(i_oDefinition == null)
			return;

		string sDictionaryId = i_oDefinition.p_sDictionaryId;
		// A repeated definition for the same id reuses the existing cache, which decides on its
		// own whether to reset its descriptions.
		CDictionaryDescriptionCache descriptionCache = FindOrCreate(sDictionaryId);

		descriptionCache.SetDictionaryDefinition(i_oDefinition);
	}

	public void
	LoadDictionaryData(IUIL_DictionaryData i_oDictionaryData, string i_sDictParamsKeyPart)
	{
		CUfxAssert.IsNotNull(i_oDictionaryData);

		if(i_oDictionaryData == null)
			return;

		string sDictionaryId = i_oDictionaryData.p_sDictionaryId;
		// Find is used rather than FindOrCreate, so data for an id with no registered definition
		// is dropped without creating an entry.
		CDictionaryDescriptionCache descriptionCache = Find(sDictionaryId);
		CUfxAssert.IsNotNull(descriptionCache);

		if(descriptionCache == null)
			return;

		descriptionCache.LoadDictionaryData(i_oDictionaryData, i_sDictParamsKeyPart);
	}

	public string
	GetDescription(string i_sDictionaryId, object i_oKey, string i_sDictParamsKeyPart)
	{
		CUfxAssert.IsNotNull(i_sDictionaryId);

		CDictionaryDescriptionCache descriptionCache = Find(i_sDictionaryId);
		CUfxAssert.IsNotNull(descriptionCache);

		// An unknown dictionary id yields null, the same result as an unknown key within a known
		// dictionary.
		if(descriptionCache == null)
			return null;

		return descriptionCache.GetDescription(i_oKey, i_sDictParamsKeyPart);
	}


	//
	// Metody prywatne

	private CDictionaryDescriptionCache
	FindOrCreate(string i_sDictionaryId)
	{
		CUfxAssert.StringNotEmpty(i_sDictionaryId);

		CDictionaryDescriptionCache descriptionCache;

		// Hashtable compares these string ids with ordinary string equality, so "Dict" and "dict"
		// get separate caches.
		if(m_htDictList.ContainsKey(i_sDictionaryId))
			descriptionCache = (CDictionaryDescriptionCache) m_htDictList[i_sDictionaryId];
		else
		{
			descriptionCache = new CDictionaryDescriptionCache();
			m_htDictList.Add(i_sDictionaryId, descriptionCache);
		}

		return descriptionCache;
	}

	private CDictionaryDescriptionCache
	Find(string i_sDictionaryId)
	{
		CUfxAssert.StringNotEmpty(i_sDictionaryId);

		if(m_htDictList.ContainsKey(i_sDictionaryId))
		{
			return (CDictionaryDescriptionCache) m_htDictList[i_sDictionaryId];
		}

		return null;
	}


	// Data members

	private readonly Hashtable	m_htDictList = new Hashtable(10);
}

}
