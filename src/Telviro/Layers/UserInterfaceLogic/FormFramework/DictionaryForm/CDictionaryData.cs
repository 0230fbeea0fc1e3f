using System.Data;

using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;

using Telviro.Interfaces.Common.CommonControls.Base;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;


namespace Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm
{
public class CDictionaryData : CDictionaryDataCore, IUIL_DictionaryData
{
	//
	// Konstruktory
	//

	/// <summary>Konstruktor.</summary>
	public CDictionaryData(IDictionaryDataCore i_oCoreData, DataTable i_dtDictionary): base(i_oCoreData)
	{
		CUfxAssert.IsNotNull(i_dtDictionary);
		m_dtDictionary = i_dtDictionary;
	}

	/// <summary>Właściwość przejsciowa do klasy pochodnej.</summary>
	public DataTable
	p_dtDictionary { get { return m_dtDictionary; } }


	//
	// Metody publiczne
	//

	/// <summary> Metoda porównuje zawartość list odpowiednikow. </summary>
	/// <param name="i_oDictionaryData">Referencja do wzorca dla odpowiednio inicjalizowanej listy odpowiednikow.</param>
	/// <returns>Jeżeli odpowiedniki są różne, zwraca false, w przeciwnym przypadku, zwraca true.</returns>
	public bool
	Compare(IDictionaryData i_oDictionaryData)
	{
		CUfxAssert.IsNotNull(i_oDictionaryData);

		// A null pattern passes the assert and is still reported as different, so it is never
		// dereferenced.
		if(i_oDictionaryData == null)
			return false;

		if(p_sDictionaryId != i_oDictionaryData.p_sDictionaryId)
			return false;

		if(p_bShowDescription != i_oDictionaryData.p_bShowDescription)
			return false;

		return CompareData(m_dtDictionary, i_oDictionaryData.p_dtDictionary);
	}


	//
	// Metody prywatne
	//

	/// <summary> Metoda pobiera z tablic referencje do kolekcji wierszy, i wywołuje metode porównującą zawartoość wierszy. </summary>
	private static bool
	CompareData(DataTable i_dtDictA, DataTable i_dtDictB)
	{
		// Two missing tables count as equal. Only one missing means different.
		if(i_dtDictA == null)
			return i_dtDictB == null;

		if(i_dtDictB == null)
			return false;

		// The same instance is equal without the cell-by-cell scan.
		if(object.ReferenceEquals(i_dtDictA, i_dtDictB))
			return true;

		if(i_dtDictA.TableName != i_dtDictB.TableName)
			return false;

		if(i_dtDictA.Columns.Count != i_dtDictB.Columns.Count)
			return false;

		if(i_dtDictA.Rows.Count != i_dtDictB.Rows.Count)
			return false;

		int nColumns = i_dtDictA.Columns.Count;
		// Columns are matched by position, so the same column names in a different order make the
		// tables differ.
		for(int c = 0; c < nColumns; c++)
			if(i_dtDictA.Columns[c].ColumnName != i_dtDictB.Columns[c].ColumnName)
				return false;
		

		DataRowCollection colRowsA = i_dtDictA.Rows;
		DataRowCollection colRowsB = i_dtDictB.Rows;

		// Rows are also compared by position, so the same rows in another order count as
		// different. Cells use object.Equals on the boxed values, so a 1 stored as int and a 1
		// stored as long do not match.
		for(int i_row = 0; i_row < colRowsA.Count; i_row++)
		{
			DataRow drA = colRowsA[i_row];
			DataRow drB = colRowsB[i_row];

			for(int c = 0; c < nColumns; c++)
				if(!object.Equals(drA[c], drB[c]))
					return false;
		}

		return true;
	}


	//
	// Dane prywatne
	//

	private readonly DataTable	m_dtDictionary;
}
}
