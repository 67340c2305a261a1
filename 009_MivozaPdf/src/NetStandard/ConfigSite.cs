namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Adapter that runs each incoming index through captionSet.GetComponent before handing the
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
				LoadAspect(firstWindow, captionSet.GetComponent(variableMap));
		}

		internal override ReferenceFactory UpdateTemplate(
			ReferenceFactory firstWindow,
			int variableMap)
		{
			return
				containerInstance.
				UpdateTemplate(firstWindow,
					captionSet.GetComponent(variableMap));
		}

		/// <summary>
		/// The inner component's result is returned as is; it is not mapped back through
		/// captionSet.
		/// </summary>
		internal override int FindAction(int firstWindow)
		{
			return
				containerInstance.
				FindAction(captionSet.GetComponent(firstWindow));
		}

		internal override int DisposeProcess(int firstWindow)
		{
			return
				containerInstance.
				DisposeProcess(captionSet.GetComponent(firstWindow));
		}

		internal override int FreeMenuItem(int firstWindow)
		{
			return
				containerInstance.
				FreeMenuItem(captionSet.GetComponent(firstWindow));
		}

		internal override int PrintAddin(int firstWindow)
		{
			return
				containerInstance.
				PrintAddin(captionSet.GetComponent(firstWindow));
		}

		internal override int RebuildResource(int firstWindow)
		{
			return
				containerInstance.
				RebuildResource(captionSet.GetComponent(firstWindow));
		}

		internal override int AllocateToolbox(int firstWindow)
		{
			return
				containerInstance.
				AllocateToolbox(captionSet.GetComponent(firstWindow));
		}

		internal override int PrintQueue(int firstWindow)
		{
			return
				containerInstance.
				PrintQueue(captionSet.GetComponent(firstWindow));
		}

		internal override int FormatConnection(int firstWindow)
		{
			return
				containerInstance.
				FormatConnection(captionSet.GetComponent(firstWindow));
		}

		/// <summary>
		/// Only the second argument is translated. The first goes through unchanged, as in
		/// UnregisterStub.
		/// </summary>
		internal override int DisconnectFile(int firstWindow, int variableMap)
		{
			return containerInstance.
				DisconnectFile(firstWindow,
					captionSet.GetComponent(variableMap));
		}

		internal override int UnregisterStub(int firstWindow, int variableMap)
		{
			return containerInstance.
				UnregisterStub(firstWindow,
					captionSet.GetComponent(variableMap));
		}
	}
}
