/*
 * Pairs display text with a key object and an IRec; the two-argument constructor uses the text
 * itself as the key.
 */
using System;

namespace LorleVel
{
	public class DataItem : ISelectable
	{
		public DataItem(String text, IRec rec)
		{
			Text = text;
			Data = text;
			Rec = rec;
		}

		public DataItem(String text, object data, IRec rec)
		{
			Text = text;
			Data = data;
			Rec = rec;
		}

		public String Text { get; set; }
		public object Data { get; set; }
		public IRec Rec { get; private set; }

		public object GetKey()
		{
			return Data;
		}

		public object GetName()
		{
			return Text;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
