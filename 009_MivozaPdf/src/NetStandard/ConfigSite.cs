namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Adapter that runs each incoming index through captionSet.ShowActivator before handing the
	/// call to containerInstance.
	/// </summary>
	internal class ConfigSite : ComponentEditor
	{
		protected internal ConfigSite(ComponentOptions firstWindow,
			Jp2ColorSpecification variableMap) :
			base(firstWindow, variableMap)
		{
		}


		/// <summary>
		/// Same signature as DomainScope.ResolveFunction, so either variant can be chosen through
		/// one factory shape.
		/// </summary>
		internal static ComponentOptions ResolveFunction(
			ComponentOptions firstWindow, Jp2ColorSpecification variableMap)
		{
			return new ConfigSite(firstWindow, variableMap);
		}


		internal override ReferenceFactory LoadAspect(
			ReferenceFactory firstWindow,
			int variableMap)
		{
			return
				containerInstance.
				LoadAspect(firstWindow, captionSet.ShowActivator(variableMap));
		}

		internal override ReferenceFactory UpdateTemplate(
			ReferenceFactory firstWindow,
			int variableMap)
		{
			return
				containerInstance.
				UpdateTemplate(firstWindow,
					captionSet.ShowActivator(variableMap));
		}

		/// <summary>
		/// The inner component's result is returned as is; it is not mapped back through
		/// captionSet.
		/// </summary>
		internal override int FindAction(int firstWindow)
		{
			return
				containerInstance.
				FindAction(captionSet.ShowActivator(firstWindow));
		}

		internal override int DisposeProcess(int firstWindow)
		{
			return
				containerInstance.
				DisposeProcess(captionSet.ShowActivator(firstWindow));
		}

		internal override int FreeMenuItem(int firstWindow)
		{
			return
				containerInstance.
				FreeMenuItem(captionSet.ShowActivator(firstWindow));
		}

		internal override int PrintAddin(int firstWindow)
		{
			return
				containerInstance.
				PrintAddin(captionSet.ShowActivator(firstWindow));
		}

		internal override int RebuildResource(int firstWindow)
		{
			return
				containerInstance.
				RebuildResource(captionSet.ShowActivator(firstWindow));
		}

		internal override int AllocateToolbox(int firstWindow)
		{
			return
				containerInstance.
				AllocateToolbox(captionSet.ShowActivator(firstWindow));
		}

		internal override int PrintQueue(int firstWindow)
		{
			return
				containerInstance.
				PrintQueue(captionSet.ShowActivator(firstWindow));
		}

		internal override int FormatConnection(int firstWindow)
		{
			return
				containerInstance.
				FormatConnection(captionSet.ShowActivator(firstWindow));
		}

		/// <summary>
		/// Only the second argument is translated. The first goes through unchanged, as in
		/// UnregisterStub.
		/// </summary>
		internal override int DisconnectFile(int firstWindow, int variableMap)
		{
			return containerInstance.
				DisconnectFile(firstWindow,
					captionSet.ShowActivator(variableMap));
		}

		internal override int UnregisterStub(int firstWindow, int variableMap)
		{
			return containerInstance.
				UnregisterStub(firstWindow,
					captionSet.ShowActivator(variableMap));
		}
	}
}
