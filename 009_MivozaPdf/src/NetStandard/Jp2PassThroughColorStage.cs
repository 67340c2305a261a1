/*
 * Forwards both sample requests to source with the component index untouched, and keeps a factory
 * signature matching ChannelDefinitionMapper's. Members not overridden here keep ColorSpaceStage's
 * own behaviour.
 */
namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Pass-through variant: indices reach source unchanged, with no colorSpace
	/// translation.
	/// </summary>
	internal class Jp2PassThroughColorStage : ColorSpaceStage
	{
		protected internal Jp2PassThroughColorStage(ComponentOptions firstWindow,
			Jp2ColorSpecification variableMap) :
			base(firstWindow, variableMap)
		{
		}


		internal static ComponentOptions ResolveFunction(
			ComponentOptions firstWindow, Jp2ColorSpecification variableMap)
		{
			return new Jp2PassThroughColorStage(firstWindow, variableMap);
		}


		internal override Jp2DataBlock GetInternalSamples(
			Jp2DataBlock firstWindow,
			int variableMap)
		{
			// colorSpace is held by the base class but is never consulted in this class.
			return
				source.GetInternalSamples(firstWindow, variableMap);
		}

		internal override Jp2DataBlock GetSamples(
			Jp2DataBlock firstWindow,
			int variableMap)
		{
			return
				source.
				GetSamples(firstWindow, variableMap);
		}
	}
}
