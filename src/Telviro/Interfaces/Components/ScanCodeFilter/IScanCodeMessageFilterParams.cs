namespace Telviro.Interfaces.Common.Components.ScanCodeFilter
{
	/// <summary>
	/// Parametry filtra kodów kreskowych
	/// </summary>
	public interface IScanCodeMessageFilterParams
	{
		bool p_bAllowLeadingAlpha { get; set; }
		int p_nMinScanCodeLength { get; set; }
		int p_nScanCharTimeout { get; set; }
	}
}
