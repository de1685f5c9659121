/*
 * Event data carrying a progress message and an optional payload, which is null when the
 * one-argument constructor is used.
 */
using System;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for PMEventArgs.
	/// </summary>
	public class PMEventArgs : EventArgs
	{
		public string Message;
		public object Data;

		public PMEventArgs(string p_message, object p_Data)
		{
			Message = p_message;
			Data = p_Data;
		}

		public PMEventArgs(string p_message)
		{
			Message = p_message;
			Data = null;
		}
	}
}
