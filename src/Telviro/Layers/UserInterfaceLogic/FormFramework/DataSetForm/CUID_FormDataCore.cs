/*
 * Holds the main DataSet of a form's data layer and hands it to controls through
 * IControlDataSource. Initialize builds it once through the derived CreateInitDataSet, and
 * ReloadData delegates to the derived overload, replacing and disposing the old DataSet only when
 * a different instance comes back. Lookups of named data sources go to virtual GetDataSource_
 * methods that derived classes must override. Initialize has to run before ReloadData,
 * ClearErrors, HasChanges or CancelChanges, because they all read p_dsMainDataSet, which asserts
 * that the DataSet exists.
 */
using System.Data;

using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;

using Telviro.Interfaces.Common.CommonControls.Base;
using Telviro.Interfaces.Common.Base.Utils;

using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;



namespace Telviro.Common.Layers.UserInterfaceLogic.DataSetForm
{
public abstract class CUID_FormDataCore: CDisposableCore, IControlDataSource
{
	//
	// API CUID_FormDataCore
	//
	public abstract CUPC_Base
	CreateUPC();


	//
	// API for CDataSetDisplay_BaseForm
	//

	internal void
	Ctor_SetApplicationLogCore(IApplicationLogCore i_oApplicationLogCore)
	{
		CUfxAssert.IsNotNull(i_oApplicationLogCore);

		// Only the first log passed in is kept; later calls leave it unchanged.
		if(m_oApplicationLogCore == null)
			m_oApplicationLogCore = i_oApplicationLogCore;
	}

	//
	// API for CDataSetDisplay_BaseFormPrc
	//

	public void
	Initialize()
	{
		// A second Initialize keeps the existing DataSet, so edits already made in it are not
		// thrown away.
		if(null != m_dsMainDataSet)
			return;

		m_dsMainDataSet = CreateInitDataSet();
		CUfxAssert.IsNotNull(m_dsMainDataSet);
	}

	protected abstract DataSet CreateInitDataSet();


	public bool
	ReloadData(CUIF_InterfaceCore io_oInterface, string i_sReloadTaskId, object i_oReloadTaskParam)
	{
		CUfxAssert.IsNotNull(m_dsMainDataSet);

		DataSet dataSetReloaded = ReloadData(io_oInterface, i_sReloadTaskId, i_oReloadTaskParam, m_dsMainDataSet, out var taskHandled, out var dataReloadedFlag);
		CUfxAssert.Assert(taskHandled, "Zadanie przeładowania danych nie zostało zrealizowane - ReloadTaskIs({0})", i_sReloadTaskId);
		CUfxAssert.IsNotNull(dataSetReloaded);

		// The reference check matters when the derived ReloadData refills io_dsMainDataSet in
		// place and returns it: without it, ClearMainDataSet would dispose the very DataSet just
		// reloaded.
		if(dataSetReloaded != null && !object.ReferenceEquals(m_dsMainDataSet, dataSetReloaded))
		{
			ClearMainDataSet();
			m_dsMainDataSet = dataSetReloaded;
		}

		// This flag comes from the derived reload and is independent of whether the DataSet
		// instance was replaced.
		return dataReloadedFlag;
	}

	protected abstract DataSet ReloadData(CUIF_InterfaceCore io_oInterface, string i_sReloadTaskId, object i_oReloadTaskParam, DataSet io_dsMainDataSet, out bool o_bTaskHandled, out bool o_bDataReloaded);


	//
	// API IControlDataSource
	//

	DataSet
	IControlDataSource.GetMainDataSet()
	{
		return p_dsMainDataSet;
	}

	DataSet
	IControlDataSource.GetDataSet(string i_sDataSourceId)
	{
		CUfxAssert.StringNotEmpty(i_sDataSourceId);

		DataSet dataSet = GetDataSource_DataSet(i_sDataSourceId);
		CUfxAssert.IsNotNull(dataSet);

		return dataSet;
	}

	DataView
	IControlDataSource.GetDataView(string i_sDataSourceId)
	{
		CUfxAssert.StringNotEmpty(i_sDataSourceId);
		DataView dataView = GetDataSource_DataView(i_sDataSourceId);
		CUfxAssert.IsNotNull(dataView);

		return dataView;
	}

	DataTable
	IControlDataSource.GetDataTable(string i_sDataSourceId)
	{
		CUfxAssert.StringNotEmpty(i_sDataSourceId);
		DataTable dataViewTable = GetDataSource_DataTable(i_sDataSourceId);
		CUfxAssert.IsNotNull(dataViewTable);

		return dataViewTable;
	}


	//
	// Metody publiczne
	//

	/// <summary> Metoda czyści zawartość tablicy DataSet z błędów. </summary>
	public virtual void
	ClearErrors()
	{
		DataSet tableSet = p_dsMainDataSet;
		CUfxAssert.IsNotNull(tableSet);

		// If the DataSet is null, the method returns before touching any tables.
		if(tableSet == null)
			return;
	
		for(int i_table = 0; i_table < tableSet.Tables.Count; i_table++)
		{
			DataTable tableCurrent = tableSet.Tables[i_table];
			// GetErrors returns only rows that carry errors, so rows without errors are not
			// visited.
			DataRow[] rowsWithError = tableCurrent.GetErrors();

			for(int i_error = 0; i_error < rowsWithError.Length; i_error++)
				rowsWithError[i_error].ClearErrors();
		}
	}

	/// <summary> Metoda zwraca informację czy są jakieś zmiany w DataSet. </summary>
	public virtual bool
	HasChanges()
	{
		DataSet tableSet = p_dsMainDataSet;
		CUfxAssert.IsNotNull(tableSet);

		if(tableSet == null)
			return false;

		return tableSet.HasChanges();
	}

	/// <summary> Metoda anuluje wprowadzone zmiany. </summary>
	public virtual void
	CancelChanges(CUIF_InterfaceCore io_oInterface)
	{
		// RejectChanges removes rows added since the last AcceptChanges and restores modified and
		// deleted ones; errors are then cleared on the rows that remain.
		RejectChanges();
		ClearErrors();
	}


	//
	// Properties
	//

	protected IApplicationLogCore
	p_oApplicationLogCore
	{
		get
		{ 
			CUfxAssert.IsNotNull(m_oApplicationLogCore);
			return m_oApplicationLogCore;
		}
	}

	protected override void
	Dispose(bool i_bDisposing)
	{
		// On the finalizer path nothing is done, because the DataSet is a managed object that must
		// not be used from there.
		if(!i_bDisposing)
			return;

		ClearMainDataSet();
	}



	//
	// Metody chronione
	//

	/// <summary>De facto dostęp do Core DataSet obiektu.</summary>
	protected DataSet
	p_dsMainDataSet
	{
		get
		{
			CUfxAssert.IsNotNull(m_dsMainDataSet);
			return m_dsMainDataSet;
		}
	}


	//
	// Metody wirtualne
	//


	/// <summary>Pobiera DataSet źródła danych.</summary>
	protected virtual DataSet
	GetDataSource_DataSet(string i_sDataSourceId)
	{
		// Each base version reports the call and returns null; the matching interface method then
		// asserts non-null, so every id used by controls needs an override.
		CUfxAssert.Impossible("Metoda powinna być przeciążona - DataSourceId({0})", i_sDataSourceId);
		return null;
	}

	/// <summary> Pobiera dataview źródła danych.</summary>
	protected virtual DataView
	GetDataSource_DataView(string i_sDataSourceId)
	{
		CUfxAssert.Impossible("Metoda powinna być przeciążona - DataSourceId({0})", i_sDataSourceId);
		return null;
	}


	/// <summary> Pobiera DataTable źródła danych.</summary>
	protected virtual DataTable
	GetDataSource_DataTable(string i_sDataSourceId)
	{
		CUfxAssert.Impossible("Metoda powinna być przeciążona - DataSourceId({0})", i_sDataSourceId);
		return null;
	}


	//
	// Metody prywatne
	//

	private void
	ClearMainDataSet()
	{
		if(m_dsMainDataSet != null)
		{
			m_dsMainDataSet.Dispose();
			// Setting the field to null lets ClearMainDataSet run twice, for example after a
			// reload and again in Dispose, without a second Dispose on the same object, and lets
			// Initialize build a fresh DataSet.
			m_dsMainDataSet = null;
		}
	}


	/// <summary> Metoda przywraca poprzednią (sprzed ostatniego zapisu) wartość DataSet. </summary>
	private void
	RejectChanges()
	{
		DataSet tableSet = p_dsMainDataSet;
		CUfxAssert.IsNotNull(tableSet);

		tableSet.RejectChanges();		
	}



	//
	// Data members
	//

	private DataSet m_dsMainDataSet	= null;

	private IApplicationLogCore	m_oApplicationLogCore	= null;
}
}
