/*
 * Contract for objects that own SCProperty values. It covers property and picker lookup by name, a
 * boolean check by property name, conversion of a value for the DB, and change notification
 * through INotifyPropertyChanged and an ISCNotifier.
 */
using System;
using System.Collections.Generic;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using System.ComponentModel;

namespace SketchChim.Records
{
	public interface ISCPropertyHolder : INotifyPropertyChanged
	{
		bool PropertiesInitialized { get; }

		void Notify(ISCNotifier notifier);
		void ForceRedraw();
		Boolean IsPropertyTrue(String name);
		Object InterpretToDB(Object val, SCProperty prop);
		List<SCProperty> PropertyList();
		SCProperty GetProperty(string name);
		SCPicker GetPicker(string name);
		StaticPropInfo GetPropInfoType();
	}
}
