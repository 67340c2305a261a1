/*
 * Request data for an object lookup: Name and Id are fixed by whoever raises the event, and a
 * handler answers by setting Value, which stays null if none does.
 */
using System;

namespace LorleVel
{
	public delegate void GetObjectEventHandler(object sender, GetObjectEventArgs e);
	public class GetObjectEventArgs : EventArgs
	{
		public GetObjectEventArgs(String name, int? id)
		{
			Name = name;
			Id = id;
		}

		public String Name { get; private set; }
		public int? Id { get; private set; }
		public object Value { get; set; }
	}
}
