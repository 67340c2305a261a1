using System;

namespace SketchChim.Annotations
{
	/// <summary>
	/// Indicates that the value of the marked element could be <c>null</c> sometimes,
	/// so the check for <c>null</c> is necessary before its usage.
	/// </summary>
	/// <example><code>
	/// [CanBeNull] public object Test() { return null; }
	/// public void UseTest() 
	/// {
	///   var p = Test();
	///   var s = p.ToString(); // Warning: Possible 'System.NullReferenceException'
	/// }
	/// </code></example>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
					AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event |
					AttributeTargets.Interface | AttributeTargets.GenericParameter | AttributeTargets.Class)]
	public sealed class CanBeNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the value of the marked element could never be <c>null</c>.
	/// </summary>
	/// <example><code>
	/// [NotNull] public object Foo() 
	/// {
	///   return null; // Warning: Possible 'null' assignment
	/// }
	/// </code></example>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
					AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event |
					AttributeTargets.Interface | AttributeTargets.GenericParameter | AttributeTargets.Class)]
	public sealed class NotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Can be applied to symbols of types derived from IEnumerable as well as to symbols of Task
	/// and Lazy classes to indicate that the value of a collection item, of the Task.Result property
	/// or of the Lazy.Value property can never be null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
					AttributeTargets.Delegate | AttributeTargets.Field)]
	public sealed class ItemNotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Can be applied to symbols of types derived from IEnumerable as well as to symbols of Task
	/// and Lazy classes to indicate that the value of a collection item, of the Task.Result property
	/// or of the Lazy.Value property can be null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
					AttributeTargets.Delegate | AttributeTargets.Field)]
	public sealed class ItemCanBeNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the marked method builds string by format pattern and (optional) arguments.
	/// Parameter, which contains format string, should be given in constructor. The format string
	/// should be in <see cref="string.Format(IFormatProvider,string,object[])"/>-like form 
	/// </summary>
	/// <example><code>
	/// [StringFormatMethod("message")]
	/// public void ShowError(string message, params object[] args) { /* do something */ }
	/// 
	/// public void Foo() 
	/// {
	///   ShowError("Failed: {0}"); // Warning: Non-existing argument in format string
	/// }
	/// </code></example>
	[AttributeUsage(
		 AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Delegate)]
	public sealed class StringFormatMethodAttribute : Attribute
	{
		/// <summary>
		/// Specifies whichs parameter of an annotated method should be treated as format-string
		/// </summary>
		public StringFormatMethodAttribute([NotNull] string formatParameterName)
		{
			FormatParameterName = formatParameterName;
		}

		/// <summary>
		/// Set only by the constructor.
		/// </summary>
		[NotNull]
		public string FormatParameterName { get; private set; }
	}

	/// <summary>
	/// Marker with no members, for parameters that take the name of another parameter.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class InvokerParameterNameAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a method that raises property-change notifications. The optional parameterName names
	/// the parameter that carries the property name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
	{
		public NotifyPropertyChangedInvocatorAttribute()
		{
		}

		public NotifyPropertyChangedInvocatorAttribute([NotNull] string parameterName)
		{
			ParameterName = parameterName;
		}

		/// <summary>
		/// Null when the parameterless constructor is used.
		/// </summary>
		[CanBeNull]
		public string ParameterName { get; private set; }
	}

	/// <summary>
	/// Indicates that the marked method or property is localizable. Use this attribute on properties of string type 
	/// or on methods returning string values.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class LocalizationRequiredAttribute : Attribute
	{
		/// <summary>
		/// The parameterless form means localization is required.
		/// </summary>
		public LocalizationRequiredAttribute() : this(true)
		{
		}

		public LocalizationRequiredAttribute(bool required)
		{
			Required = required;
		}

		public bool Required { get; private set; }
	}

	/// <summary>
	/// Marker for classes, interfaces and structs whose values should not be compared with == or
	/// !=.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
	public sealed class CannotApplyEqualityOperatorAttribute : Attribute
	{
	}

	/// <summary>
	/// Lets an attribute require that the types it marks derive from BaseType. AllowMultiple
	/// permits several such requirements on one class. It is itself marked as requiring Attribute,
	/// so it is meant for attribute classes only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	[BaseTypeRequired(typeof(Attribute))]
	public sealed class BaseTypeRequiredAttribute : Attribute
	{
		public BaseTypeRequiredAttribute([NotNull] Type baseType)
		{
			BaseType = baseType;
		}

		[NotNull]
		public Type BaseType { get; private set; }
	}
}
