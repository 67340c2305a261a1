/*
 * Prepare receives an ISCPropertyHolder, and GetValue returns the initial value as an Object.
 */
using System;
using SketchChim.Records;

namespace SketchChim.SCProperties.InitValues
{
	public interface ISCInitValue
	{
		void Prepare (ISCPropertyHolder iph);
		Object GetValue();
		ISCInitValue GetInitializer();
	}
}
