/*
 * Contract a data-set form view implements for the logic layer. It sets up a currency manager over
 * a data source and member, moves and reports the position, and binds or unbinds controls to form
 * data. CUIL_DataSetForm calls InitCurrencyManager, BindControls and UnbindControls.
 */
using System.Data;
using Telviro.Common.CommonControls.Base;

namespace Telviro.Common.Layers.UserInterfaceLogic.DataSetForm
{
	public interface IUIF_DataSetForm
	{
		void InitCurrencyManager( object i_oDataSource, string i_sDataMember );

		bool CurrencyManager_IsFirst();
		bool CurrencyManager_IsLast();
		bool CurrencyManager_MoveNext();
		bool CurrencyManager_MovePrev();
		void CurrencyManager_MoveLast();
		void CurrencyManager_MoveFirst();

		int CurrencyManager_GetPosition();
		int CurrencyManager_Count();
		void CurrencyManager_SetPosition( int i_nPosition );

		void CurrencyManager_SetStartingPosition( int i_nPosition );
		/// <summary>
		/// Returns both boundary flags in one call through out parameters.
		/// </summary>
		void CurrencyManager_GetPositionState( out bool o_bIsFirst, out bool o_bIsLast );

		void BindControls( IControlDataSource i_oFormData );
		DataRow CurrencyManager_GetCurrentRow();

		void UnbindControls();
		int CurrencyManager_GetPosition_InTable();
	}
}
