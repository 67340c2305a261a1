/*
 * Places a stage in front of source that translates every incoming component index through
 * colorSpace.GetComponent, so source only ever sees the translated index. Both sample methods and
 * all the per-component integer queries follow this single pattern. Results from source go back to
 * the caller unchanged. The constructor hands both arguments to ColorSpaceStage, which holds
 * source and colorSpace, and ResolveFunction is the factory entry point that builds an instance.
 */
namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Adapter that runs each incoming index through colorSpace.GetComponent before handing the
	/// call to source.
	/// </summary>
	internal class ChannelDefinitionMapper : ColorSpaceStage
	{
		protected internal ChannelDefinitionMapper(ComponentOptions firstWindow,
			Jp2ColorSpecification variableMap) :
			base(firstWindow, variableMap)
		{
		}


		/// <summary>
		/// Same signature as Jp2PassThroughColorStage.ResolveFunction, so either variant can be chosen through
		/// one factory shape.
		/// </summary>
		internal static ComponentOptions ResolveFunction(
			ComponentOptions firstWindow, Jp2ColorSpecification variableMap)
		{
			// The new stage is returned typed as ComponentOptions, so a caller can hold it the
			// same way it held the firstWindow it wraps.
			return new ChannelDefinitionMapper(firstWindow, variableMap);
		}


		/// <summary>
		/// The Jp2DataBlock argument is passed to source as is; only the int index is translated
		/// before the call.
		/// </summary>
		internal override Jp2DataBlock GetInternalSamples(
			Jp2DataBlock firstWindow,
			int variableMap)
		{
			return
				source.
				GetInternalSamples(firstWindow, colorSpace.GetComponent(variableMap));
		}

		internal override Jp2DataBlock GetSamples(
			Jp2DataBlock firstWindow,
			int variableMap)
		{
			return
				source.
				GetSamples(firstWindow,
					colorSpace.GetComponent(variableMap));
		}

		/// <summary>
		/// The inner component's result is returned as is; it is not mapped back through
		/// colorSpace.
		/// </summary>
		internal override int GetFractionBits(int firstWindow)
		{
			// If GetComponent maps index 0 to 2, for example, this reports component 2's fraction
			// bits as the answer for index 0.
			return
				source.
				GetFractionBits(colorSpace.GetComponent(firstWindow));
		}

		internal override int GetBitDepth(int firstWindow)
		{
			return
				source.
				GetBitDepth(colorSpace.GetComponent(firstWindow));
		}

		internal override int FreeMenuItem(int firstWindow)
		{
			return
				source.
				FreeMenuItem(colorSpace.GetComponent(firstWindow));
		}

		internal override int PrintAddin(int firstWindow)
		{
			return
				source.
				PrintAddin(colorSpace.GetComponent(firstWindow));
		}

		internal override int RebuildResource(int firstWindow)
		{
			return
				source.
				RebuildResource(colorSpace.GetComponent(firstWindow));
		}

		internal override int AllocateToolbox(int firstWindow)
		{
			return
				source.
				AllocateToolbox(colorSpace.GetComponent(firstWindow));
		}

		internal override int PrintQueue(int firstWindow)
		{
			return
				source.
				PrintQueue(colorSpace.GetComponent(firstWindow));
		}

		internal override int FormatConnection(int firstWindow)
		{
			return
				source.
				FormatConnection(colorSpace.GetComponent(firstWindow));
		}

		/// <summary>
		/// Only the second argument is treated as a component index; firstWindow is forwarded
		/// without translation.
		/// </summary>
		internal override int DisconnectFile(int firstWindow, int variableMap)
		{
			return source.
				DisconnectFile(firstWindow,
					colorSpace.GetComponent(variableMap));
		}

		internal override int UnregisterStub(int firstWindow, int variableMap)
		{
			return source.
				UnregisterStub(firstWindow,
					colorSpace.GetComponent(variableMap));
		}
	}
}
