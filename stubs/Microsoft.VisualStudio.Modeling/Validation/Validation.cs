// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling.Validation): validation
// methods found by their attributes and run by category on the elements of a store.
namespace Microsoft.VisualStudio.Modeling.Validation
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Reflection;

	[Flags]
	public enum ValidationCategories
	{
		Open = 1,
		Save = 2,
		Menu = 4,
		Load = 8,
		Custom = 16
	}

	public enum ValidationState
	{
		Inherited,
		Enabled,
		Disabled
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class ValidationStateAttribute : Attribute
	{
		public ValidationStateAttribute(ValidationState state)
		{
			this.State = state;
		}

		public ValidationState State { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class ValidationMethodAttribute : Attribute
	{
		public ValidationMethodAttribute(ValidationCategories categories)
		{
			this.Categories = categories;
		}

		public ValidationCategories Categories { get; private set; }
	}

	public enum ViolationType
	{
		Error,
		Warning,
		Message
	}

	public class ValidationMessage
	{
		public ValidationMessage(ViolationType type, string description, string code, IList<ModelElement> referencedModelElements)
		{
			this.Type = type;
			this.Description = description;
			this.Code = code;
			this.ReferencedModelElements = new ReadOnlyCollection<ModelElement>(referencedModelElements);
		}

		public ViolationType Type { get; private set; }
		public string Description { get; private set; }
		public string Code { get; private set; }
		public ReadOnlyCollection<ModelElement> ReferencedModelElements { get; private set; }
	}

	/// <summary>
	/// Passed to validation methods; collects what they log.
	/// </summary>
	public class ValidationContext
	{
		private readonly List<ValidationMessage> messages = new List<ValidationMessage>();

		public ValidationContext(ValidationCategories categories)
		{
			this.Categories = categories;
		}

		public ValidationCategories Categories { get; private set; }

		public ReadOnlyCollection<ValidationMessage> CurrentViolations
		{
			get { return this.messages.AsReadOnly(); }
		}

		public void LogError(string description, string code, params ModelElement[] elements)
		{
			this.LogViolation(ViolationType.Error, description, code, elements);
		}

		public void LogViolation(ViolationType type, string description, string code, params ModelElement[] elements)
		{
			this.messages.Add(new ValidationMessage(type, description, code, elements ?? new ModelElement[0]));
		}
	}

	/// <summary>
	/// Runs the [ValidationMethod]s of a category on every element whose class enables validation.
	/// </summary>
	public class ValidationController
	{
		private readonly List<ValidationMessage> messages = new List<ValidationMessage>();

		public ReadOnlyCollection<ValidationMessage> ValidationMessages
		{
			get { return this.messages.AsReadOnly(); }
		}

		public bool Validate(Store store, ValidationCategories categories)
		{
			if (store == null) throw new ArgumentNullException("store");
			return this.Validate(store.ElementDirectory.AllElements, categories);
		}

		/// <summary>
		/// Validates the elements; true when no error was logged.
		/// </summary>
		public bool Validate(IEnumerable<ModelElement> elements, ValidationCategories categories)
		{
			if (elements == null) throw new ArgumentNullException("elements");
			this.messages.Clear();
			ValidationContext context = new ValidationContext(categories);
			foreach (ModelElement element in new List<ModelElement>(elements))
			{
				if (element.IsDeleted || !IsEnabled(element.GetType()))
				{
					continue;
				}
				for (Type type = element.GetType(); type != null && type != typeof(ModelElement); type = type.BaseType)
				{
					foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ValidationMethodAttribute attribute = (ValidationMethodAttribute)Attribute.GetCustomAttribute(method, typeof(ValidationMethodAttribute));
						if (attribute != null && (attribute.Categories & categories) != 0)
						{
							method.Invoke(element, new object[] { context });
						}
					}
				}
			}
			foreach (ValidationMessage message in context.CurrentViolations)
			{
				this.messages.Add(message);
				this.OnValidationMessage(message);
			}
			return !this.messages.Exists(m => m.Type == ViolationType.Error);
		}

		protected virtual void OnValidationMessage(ValidationMessage message)
		{
		}

		private static bool IsEnabled(Type type)
		{
			for (; type != null; type = type.BaseType)
			{
				ValidationStateAttribute state = (ValidationStateAttribute)Attribute.GetCustomAttribute(type, typeof(ValidationStateAttribute), false);
				if (state != null && state.State != ValidationState.Inherited)
				{
					return state.State == ValidationState.Enabled;
				}
			}
			return false;
		}
	}
}
