/*
 * Checks the invoke activity at design time. The validator throws for objects that are not
 * MarkLogicInvoke, and checks an activity only when it has a parent. It requires WebUrl (error
 * 101) and ModuleName (error 103), each either set or bound.
 */
using System;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Web;
using MarkLogicConnector;

namespace MarkLogicActivityLibrary
{
    [ActivityValidator(typeof(MarkLogicInvokeValidator))]
    [ToolboxItem(typeof(MarkLogicInvokeToolboxItem))]
    [Designer(typeof(MarkLogicInvokeDesigner), typeof(IDesigner))]
    [Description("MarkLogic Invoke Activity")]
    public class MarkLogicInvokeValidator : ActivityValidator
    {
        /// <summary>
        /// Errors found here are added to those from the base validator, and all of them are
        /// returned in one collection.
        /// </summary>
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            MarkLogicInvoke invokeActivity = obj as MarkLogicInvoke;
            if (invokeActivity == null)
            {
                throw new InvalidOperationException();
            }
            ValidationErrorCollection validationErrors = base.Validate(manager, obj);
            if (invokeActivity.Parent != null)
            {
                if (string.IsNullOrEmpty(invokeActivity.WebUrl) && invokeActivity.GetBinding(MarkLogicInvoke.WebUrlProperty) == null)
                {
                    ValidationError validationError = new ValidationError("Need to specify a SharePoint web URL.", 101);
                    validationErrors.Add(validationError);
                }
                // A module name counts as given when it is non-empty or bound to another value;
                // code 103 is distinct from the URL codes 101 and 102.
                if (string.IsNullOrEmpty(invokeActivity.ModuleName) && invokeActivity.GetBinding(MarkLogicInvoke.ModuleNameProperty) == null)
                {
                    ValidationError validationError = new ValidationError("Need to specify a MarkLogic module file name.", 103);
                    validationErrors.Add(validationError);
                }
            }
            return validationErrors;
        }
    }
}
