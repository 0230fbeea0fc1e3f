/*
 * Base for paging managers; the constructor only checks the page sizes and sorting condition it
 * receives.
 */
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Layers.UserInterfaceLogic.DataSetForm
{
	/// <summary>
	/// Obsługa dociągania danych - klasa bazowa
	/// </summary>
	public abstract class CCapacityManagerBase
	{
		public const int def_nMainPageSize = 1000;
		public const int def_nLoadedPageSize = 100;
		public const int def_nRowsLimit = 10000; // nieogarniamy więcej

		protected CCapacityManagerBase(int i_nMainPageSize, int i_nLoadedPageSize, string i_sSortingCondition, bool i_bSortAscending)
		{
			CUfxAssert.IsNotNegative(i_nMainPageSize);
			CUfxAssert.IsNotNegative(i_nLoadedPageSize);

			CUfxAssert.StringNotEmpty(i_sSortingCondition);
			// The main page must hold at least one loaded page: the defaults 1000 and 100 pass,
			// while 50 with 100 fails.
			CUfxAssert.Assert(i_nMainPageSize >= i_nLoadedPageSize,
				"Ramka podstawowa({0}) < Ramka doładowywana({1})",
				i_nMainPageSize, i_nLoadedPageSize);
		}
	}
}
