/*
 * Event arguments that carry one settable Message string.
 */
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message {
			get;
			set;
		}
	}
}
