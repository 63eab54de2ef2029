// Stands in for Windows Workflow Foundation 3's System.Workflow.ComponentModel (namespace .Compiler):
// validators, validation errors and the attributes that name them, as plain holders.
using System;
using System.Collections.ObjectModel;

namespace System.Workflow.ComponentModel.Compiler
{
    public enum ValidationOption
    {
        Optional,
        Required
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ValidationOptionAttribute : Attribute
    {
        public ValidationOptionAttribute(ValidationOption validationOption)
        {
        }
    }

    // Names the validator of an activity type; a host reads it to check an activity.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityValidatorAttribute : Attribute
    {
        public ActivityValidatorAttribute(Type validatorType)
        {
            ValidatorType = validatorType;
        }

        public Type ValidatorType { get; private set; }
    }

    public class ValidationManager
    {
    }

    public sealed class ValidationError
    {
        public ValidationError(string errorText, int errorNumber)
        {
            ErrorText = errorText;
            ErrorNumber = errorNumber;
        }

        public string ErrorText { get; private set; }
        public int ErrorNumber { get; private set; }
    }

    public sealed class ValidationErrorCollection : Collection<ValidationError>
    {
    }

    // The base validator finds nothing; derived validators add their own errors.
    public class ActivityValidator
    {
        public virtual ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            return new ValidationErrorCollection();
        }
    }
}
