/*
 * Supplies form controls with DataSet, DataView and DataTable objects looked up by data-source id.
 */
using System.Data;

namespace Telviro.Common.CommonControls.Base
{
	/// <summary>
	/// Źródło danych kontrolek formularza
	/// </summary>
	public interface IControlDataSource
	{
		DataSet GetMainDataSet();
		DataSet GetDataSet(string i_sDataSourceId);
		DataView GetDataView(string i_sDataSourceId);
		DataTable GetDataTable(string i_sDataSourceId);
	}
}
