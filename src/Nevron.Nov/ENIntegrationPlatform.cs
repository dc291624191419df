using System;

namespace Nevron.Nov
{
	/// <summary>
	/// Specifies integration platforms.
	/// </summary>
	[Flags]
	public enum ENIntegrationPlatform
	{
		/// <summary>
		/// Unknown integration platform.
		/// </summary>
		Unknown		 = 0x00,
		
		/// <summary>
		/// Windows forms.
		/// </summary>
		WinForms	 = 0x01,
		
		/// <summary>
		/// Windows Presentation Foundation.
		/// </summary>
		WPF			 = 0x02,

        /// <summary>
        /// Silverlight
        /// </summary>
        Silverlight = 0x04,

        /// <summary>
        /// Xamarin Mac
        /// </summary>
        XamarinMac = 0x08,  

        /// <summary>
        /// Web Assembly
        /// </summary>
        WebAssembly = 0x10,
    }
}
