/*
 * Holds dictionary definitions in an ArrayList. AddDefinition asserts against duplicates,
 * GetDefinition looks a definition up by id, and CompareDefinitions tests two containers for
 * equivalence. Matching goes through ArrayList.IndexOf, and so through each definition's Equals;
 * the content is then checked with Compare.
 */
using System.Collections;
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.CommonControls.Base;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm
{
	public class CDictionaryDefinitionsContainer : IEnumerable
	{
		public void AddDefinition( IDictionaryDefinition i_oDefinition )
		{
			CUfxAssert.IsNotNull( i_oDefinition );

			// Duplicates are found through the definition's Equals, not by dictionary id; the
			// assertion message reports the id.
			IDictionaryDefinition oExistingDefinition = FindDefinition( i_oDefinition );
			CUfxAssert.IsNull(oExistingDefinition , "Wstawiana definicja słownika już istnieje w kontenerze - DictionaryId({0})", i_oDefinition.p_sDictionaryId);

			m_alDictionaryDefinitions.Add( i_oDefinition );
		}

		public int p_nCount
		{
			get
			{
				return m_alDictionaryDefinitions.Count;
			}
		}

		public bool CompareDefinitions( CDictionaryDefinitionsContainer i_oDefinitions )
		{
			CUfxAssert.IsNotNull( i_oDefinitions );

			// Unequal counts return false at once. For example, {A,B} against {A,C}: both counts
			// are 2, C is not found, so the result is false.
			if( i_oDefinitions.p_nCount != p_nCount )
			{
				return false;
			}

			foreach( IDictionaryDefinition oDefinition in i_oDefinitions )
			{
				if( !CompareSingleDefinition( oDefinition ) )
				{
					return false;
				}
			}
			return true;
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return m_alDictionaryDefinitions.GetEnumerator();
		}

		public IDictionaryDefinition GetDefinition( string i_sDictionaryId )
		{
			CUfxAssert.StringNotEmpty( i_sDictionaryId );

			// Linear scan that returns the first definition whose id matches, or null if none
			// does.
			foreach( IDictionaryDefinition oDefinition in m_alDictionaryDefinitions )
			{
				if( oDefinition.p_sDictionaryId == i_sDictionaryId )
				{
					return oDefinition;
				}
			}
			return null;
		}

		bool CompareSingleDefinition( IDictionaryDefinition i_oDefinition )
		{
			CUfxAssert.IsNotNull( i_oDefinition );

			IDictionaryDefinition oExistingDefinition = FindDefinition( i_oDefinition );
			if( oExistingDefinition == null )
			{
				return false;
			}

			// Equals located the counterpart; Compare decides whether the contents match.
			return oExistingDefinition.Compare( i_oDefinition );
		}

		IDictionaryDefinition FindDefinition( IDictionaryDefinition i_oDefinition )
		{
			CUfxAssert.IsNotNull( i_oDefinition );

			int nIndex = m_alDictionaryDefinitions.IndexOf( i_oDefinition );
			if( nIndex < 0 )
			{
				return null;
			}

			return ( IDictionaryDefinition ) m_alDictionaryDefinitions[nIndex];
		}

		/// <summary>
		/// Initial capacity of 5; the list grows as needed.
		/// </summary>
		readonly ArrayList m_alDictionaryDefinitions = new ArrayList( 5 );
	}
}
