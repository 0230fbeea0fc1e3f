/*
 * Assertion helpers for checks that must not stop the program. Each check feeds a condition and a
 * message into Assert. A failed check writes the message through Trace.TraceError and then returns
 * normally, so the caller keeps running even after the failure.
 */
using System.Diagnostics;

namespace Telviro.Common.Base.CoreUtils
{
	/// <summary>
	/// Kontrole poprawności - błąd jest raportowany przez Trace, wykonanie idzie dalej
	/// </summary>
	public static class CUfxAssert
	{
		public static void IsNotNull(object i_oValue)
		{
			IsNotNull(i_oValue, "Wartość jest null");
		}

		public static void IsNotNull(object i_oValue, string i_sMessage)
		{
			Assert(i_oValue != null, i_sMessage);
		}

		public static void IsNull(object i_oValue)
		{
			IsNull(i_oValue, "Wartość nie jest null");
		}

		public static void IsNull(object i_oValue, string i_sMessage, params object[] i_oarrArgs)
		{
			Assert(i_oValue == null, i_sMessage, i_oarrArgs);
		}

		public static void StringNotEmpty(string i_sValue)
		{
			StringNotEmpty(i_sValue, "Łańcuch jest pusty");
		}

		public static void StringNotEmpty(string i_sValue, string i_sMessage)
		{
			Assert(!string.IsNullOrEmpty(i_sValue), i_sMessage);
		}

		public static void IsFirstAssignment_NotNull(object i_oOldValue, object i_oNewValue)
		{
			// The two checks run separately, so one call can report both a prior assignment and a
			// null new value.
			IsNull(i_oOldValue, "Wartość została już przypisana");
			IsNotNull(i_oNewValue);
		}

		public static void IsNotNegative(int i_nValue)
		{
			Assert(i_nValue >= 0, "Wartość ujemna({0})", i_nValue);
		}

		public static void IsNotNegativeOrIsEmpty(int i_nValue, int i_nEmptyValue)
		{
			// With empty value -1, an input of -1 passes and -2 fails; every non-negative value
			// passes.
			Assert(i_nValue >= 0 || i_nValue == i_nEmptyValue, "Wartość ujemna({0})", i_nValue);
		}

		public static void Impossible(string i_sMessage, params object[] i_oarrArgs)
		{
			Assert(false, i_sMessage, i_oarrArgs);
		}

		public static void Assert(bool i_bCondition, string i_sMessage, params object[] i_oarrArgs)
		{
			if (i_bCondition)
			{
				return;
			}

			// Formatting happens only when arguments were passed, so a message containing braces
			// but no arguments is logged as written.
			string sMessage = i_oarrArgs.Length > 0 ? string.Format(i_sMessage, i_oarrArgs) : i_sMessage;
			Trace.TraceError("CUfxAssert: {0}", sMessage);
		}
	}
}
