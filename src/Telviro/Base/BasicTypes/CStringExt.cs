/*
 * Static string helper that forwards to string.IsNullOrEmpty.
 */
namespace Telviro.Common.Base.BasicTypes
{
	public static class CStringExt
	{
		public static bool IsNullOrEmpty(string i_sValue)
		{
			return string.IsNullOrEmpty(i_sValue);
		}
	}
}
