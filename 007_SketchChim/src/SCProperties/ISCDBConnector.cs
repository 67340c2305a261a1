/*
 * Names an outgoing and an incoming DB field. GetConnectedField takes an optional IRecId that
 * defaults to null.
 */
using System;
using SketchChim.SCViewData;
using MeldaVex.DBConnection;
namespace SketchChim.SCProperties
{
	public interface ISCDBConnector
	{
		Object GetConnectedField(IRecId rec = null);
		String OutGoingFieldName { get; }
		String IncomingFieldName { get; }
	}
}
