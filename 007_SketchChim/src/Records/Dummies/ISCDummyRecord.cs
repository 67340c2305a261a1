/*
 * Describes a template record through its view properties, its property list, its property
 * descriptors and its StaticPropInfo type.
 */
using System.Collections.Generic;
using SketchChim.SCProperties;
using SketchChim.SCViewData;

namespace SketchChim.Records.Dummies
{
	public interface ISCDummyRecord
	{
		List<ViewProperty> ViewProperties {get;}
		List<SCProperty> PropertyList();
		List<SCPropertyDescriptor> PropertyDescriptors { get; }

		StaticPropInfo GetPropInfoType();
	}
}
