namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Pass-through variant: indices reach containerInstance unchanged, with no captionSet
	/// translation.
	/// </summary>
	internal class DomainScope : ComponentEditor
	{
		protected internal DomainScope(ComponentOptions firstWindow,
			Jp2ColorSpecification variableMap) :
			base(firstWindow, variableMap)
		{
		}


		internal static ComponentOptions ResolveFunction(
			ComponentOptions firstWindow, Jp2ColorSpecification variableMap)
		{
			return new DomainScope(firstWindow, variableMap);
		}


		/// <summary>
		/// Only these two lookups are overridden here; every other call keeps the base behavior.
		/// </summary>
		internal override ReferenceFactory LoadAspect(
			ReferenceFactory firstWindow,
			int variableMap)
		{
			return
				containerInstance.LoadAspect(firstWindow, variableMap);
		}

		internal override ReferenceFactory UpdateTemplate(
			ReferenceFactory firstWindow,
			int variableMap)
		{
			return
				containerInstance.
				UpdateTemplate(firstWindow, variableMap);
		}
	}
}
