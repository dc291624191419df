/*
 * Event data carrying a version string and an UpdateReasons value, passed with the download
 * completed and download failed events.
 */
using System;

namespace ZalraVo.Update.UpdatePlugin.EventArgs
{
	public class UpdateVersionEventArgs : System.EventArgs
	{
		public string Version { get; private set; }
		public UpdateReasons Reason { get; private set; }

		public UpdateVersionEventArgs(string version, UpdateReasons reason)
		{
			Version = version;
			Reason = reason;
		}
	}
}
