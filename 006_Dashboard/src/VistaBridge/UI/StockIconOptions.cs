using System;

namespace VistaBridge.UI
{
	/// <summary>
	/// Flags used to retrieve a stock icon
	/// </summary>
	[Flags]
	public enum StockIconOptions : uint
	{
		/// <summary>
		/// Retrieve the small icon
		/// </summary>
		Small = 0x00000001,

		/// <summary>
		/// Specify the SHGSI_SHELLICONSIZE to retrieve the icon at the size specified by the user
		/// </summary>
		ShellSize = 0x00000004,

		/// <summary>
		/// Get the Handle of the stock icon
		/// </summary>
		Handle = 0x00000100,

		/// <summary>
		/// Get icon index for a stock icon in the system image list
		/// </summary>
		SystemIndex = 0x00004000,

		/// <summary>
		/// Get the link overlay icon associated with a stock icon
		/// </summary>
		LinkOverlay = 0x00008000,

		/// <summary>
		/// Get the selected version of the icon
		/// </summary>
		Selected = 0x00010000
	}
}
