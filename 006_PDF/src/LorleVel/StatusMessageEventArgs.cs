/*
 * Immutable event data pairing a numeric message ID with its text.
 */
using System;

namespace LorleVel
{
	public class StatusMessageEventArgs : EventArgs
	{
		public StatusMessageEventArgs(int messId, String messTxt)
		{
			MessId = messId;
			MessTxt = messTxt;
		}

		public int MessId { get; private set; }
		public String MessTxt { get; private set; }
	}
}
