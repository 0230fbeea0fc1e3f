/*
 * Holds the identifying data shared by dictionary definitions and parameter sets: id,
 * show-description flag and display column, set either directly or copied from another core-data
 * object.
 */
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.CommonControls.Base;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm
{
	/// <summary>
	/// Klasa przechowująca podstawowe dane słownika
	/// </summary>
	public class CDictionaryDataCore : IUIL_DictionaryDataCore
	{
		protected CDictionaryDataCore(string i_sDictionaryId, bool i_bShowDescription, int i_nDisplayColumn)
		{
			CUfxAssert.StringNotEmpty(i_sDictionaryId);

			m_bShowDescription = i_bShowDescription;
			m_sDictionaryId = i_sDictionaryId;
			m_nDisplayColumn = i_nDisplayColumn;
		}

		/// <summary>
		/// Copies the three values once at construction; later changes to the source object are not
		/// seen here.
		/// </summary>
		protected CDictionaryDataCore(IDictionaryDataCore i_oCoreData)
		{
			CUfxAssert.IsNotNull(i_oCoreData);

			m_bShowDescription = i_oCoreData.p_bShowDescription;
			m_sDictionaryId = i_oCoreData.p_sDictionaryId;
			m_nDisplayColumn = i_oCoreData.p_nDisplayColumn;
		}

		public string p_sDictionaryId
		{
			get { return m_sDictionaryId; }
		}

		public bool p_bShowDescription
		{
			get { return m_bShowDescription; }
		}

		public int p_nDisplayColumn
		{
			get { return m_nDisplayColumn; }
		}

		/// <summary>
		/// Equality rests on the dictionary id alone, against any IUIL_DictionaryDataCore, so
		/// objects differing only in flag or column are equal; GetHashCode uses the same id to stay
		/// consistent.
		/// </summary>
		public override bool Equals(object i_oObj)
		{
			if (i_oObj == null)
			{
				return false;
			}

			IUIL_DictionaryDataCore oCore = i_oObj as IUIL_DictionaryDataCore;
			if (oCore == null)
			{
				return false;
			}

			return ( m_sDictionaryId == oCore.p_sDictionaryId );
		}

		public override int GetHashCode()
		{
			return m_sDictionaryId.GetHashCode();
		}

		private readonly string m_sDictionaryId;
		private readonly bool m_bShowDescription;
		private readonly int m_nDisplayColumn;
	}
}
