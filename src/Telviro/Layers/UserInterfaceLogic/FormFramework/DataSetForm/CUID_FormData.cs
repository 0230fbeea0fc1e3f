using System.Data;

using Telviro.Common.Base.CoreUtils;


namespace Telviro.Common.Layers.UserInterfaceLogic.DataSetForm
{
public abstract class CUID_FormData: CUID_FormDataCore
{
	//
	// API CUID_FormData
	//

	protected abstract DataSet
	CreateDataSet();

	protected abstract void
	SetDataSetDefaults(DataSet io_dsMainData);


	//
	// API for CUID_FormDataCore
	//

	protected override DataSet
	CreateInitDataSet()
	{
		// Defaults are applied to the fresh data set before constraint enforcement is switched off
		// below.
		DataSet dsMainData = CreateDataSet();
		SetDataSetDefaults(dsMainData);

		// Nie umieszczać wycofania ograniczenia w konstruktorze! Domyślnie
		// walidatory są włączone, nie można ustalić decyzji o ich wyłączeniu w konstruktorze.
		// Ewentualne wywołanie pojedycznego walidatora lub walidacji może zostać wymuszone
		// w wyprowadzonej na podstawie tej klasy w przypadku utraty spójności danych.
		dsMainData.EnforceConstraints = false;

		return dsMainData;
	}


	//
	// Tworzenie DataView. Funkcje statyczne do użyca w derivedOPT_DataBindingFormBase<DataSet_Proper>
	//

	/// <summary> Metoda tworzy DataView na podstawie parametru DataSet i nazwie tabeli DataTable.</summary>
	protected static DataView
	CreateDataView(DataSet i_dsMainDataSet, string i_sTableName)
	{
		CUfxAssert.IsNotNull(i_dsMainDataSet);
		CUfxAssert.StringNotEmpty(i_sTableName);

		return new DataView(i_dsMainDataSet.Tables[i_sTableName]);
	}


	//
	// Tworzenie DataTable. Funkcje statyczne do użyca w derivedOPT_DataBindingFormBase<DataSet_Proper>
	//

	protected static void
	ImportDataTable(string i_sTableName, DataTable i_dtDataSource, DataSet io_dsMainDataSet)
	{
		CUfxAssert.StringNotEmpty(i_sTableName);
		CUfxAssert.IsNotNull(i_dtDataSource);
		CUfxAssert.IsNotNull(io_dsMainDataSet);

		// The target is emptied first, so afterwards it holds only the rows imported from the
		// source.
		io_dsMainDataSet.Tables[i_sTableName].Clear();

		DataTable dtDataTarget = io_dsMainDataSet.Tables[i_sTableName];
		CUfxAssert.IsNotNull(dtDataTarget);

		if(io_dsMainDataSet.Tables.Contains(i_sTableName))
		{
			// ImportRow copies both the values and the row state of each source row.
			for(int i_row = 0; i_row < i_dtDataSource.Rows.Count;i_row++)
				dtDataTarget.ImportRow(i_dtDataSource.Rows[i_row]);
		}
	}

	/// <remarks> Problem jest taki, że patrzy ten mechanizm ignoruje wiersze(rekordy) oznaczone jako do 'usunięcia'.
	///           Sęk w tym, że metoda Merge, w trybie preseveChanges odzywca je (usunięte) - ale dane zupdatowane są 
	///           w trybie odrzucenia (!)</remarks>
	protected static void
	RebuildDataTale(DataTable io_dtToRebuild)
	{
		CUfxAssert.IsNotNull(io_dtToRebuild);

		// A table with no pending changes is left untouched.
		if(io_dtToRebuild.GetChanges() == null)
			return;

		io_dtToRebuild.AcceptChanges();

		DataTable dataOriginal = io_dtToRebuild.Copy();
		DataTable dataReBuilded = io_dtToRebuild.Copy();
		dataReBuilded.Clear();
		
		io_dtToRebuild.Clear();

		for(int i_row = 0; i_row < dataOriginal.Rows.Count; i_row++)
		{
			DataRowState rowState = dataOriginal.Rows[i_row].RowState;

			if(rowState == DataRowState.Deleted)
			{
				dataReBuilded.ImportRow(dataOriginal.Rows[i_row]);
			}
			else
			{
				if(rowState != DataRowState.Detached)
				{
					// Rows rebuilt through NewRow and Rows.Add take the Added state, not their
					// original state.
					DataRow drNew = dataReBuilded.NewRow();
					InsertDataRow(drNew, dataOriginal.Rows[i_row]);
					dataReBuilded.Rows.Add(drNew);
				}
			}
			io_dtToRebuild.ImportRow(dataReBuilded.Rows[i_row]);
		}
	}

	//
	// Metody prywatne
	//
	private static void
	InsertDataRow(DataRow io_drToCopy, DataRow i_drSource)
	{
		CUfxAssert.IsNotNull(i_drSource);
		CUfxAssert.IsNotNull(io_drToCopy);

		// Values are copied by column position, using the target's column count. The source row
		// must therefore have at least that many columns.
		for(int i = 0; i < io_drToCopy.ItemArray.Length; i++)
			io_drToCopy[i] = i_drSource[i];
	}

}
}
