/*
 * Gives design-time support to the delete activity, following the same pattern as the copy
 * activity. The validator throws for objects that are not MarkLogicDelete. Only when the activity
 * has a parent does it require WebUrl (error 101) and ItemUrl (error 102), each either as a value
 * or as a binding. The toolbox item gives its name and description from every constructor,
 * including the deserialization one.
 */
using System;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Web;
using MarkLogicConnector;

namespace MarkLogicActivityLibrary
{
    [ActivityValidator(typeof(MarkLogicDeleteValidator))]
    [ToolboxItem(typeof(MarkLogicDeleteToolboxItem))]
    [Designer(typeof(MarkLogicDeleteDesigner), typeof(IDesigner))]
    [Description("MarkLogic Delete Activity")]
    public class MarkLogicDeleteValidator : ActivityValidator
    {
        /// <summary>
        /// An empty string with a binding passes, because the bound value is supplied at run time.
        /// </summary>
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            MarkLogicDelete deleteActivity = obj as MarkLogicDelete;
            if (deleteActivity == null)
            {
                throw new InvalidOperationException();
            }
            ValidationErrorCollection validationErrors = base.Validate(manager, obj);
            // Root activities are not checked, so the errors appear only once the activity is
            // placed inside a workflow.
            if (deleteActivity.Parent != null)
            {
                if (string.IsNullOrEmpty(deleteActivity.WebUrl) && deleteActivity.GetBinding(MarkLogicDelete.WebUrlProperty) == null)
                {
                    ValidationError validationError = new ValidationError("Need to specify a SharePoint web URL.", 101);
                    validationErrors.Add(validationError);
                }
                if (string.IsNullOrEmpty(deleteActivity.ItemUrl) && deleteActivity.GetBinding(MarkLogicDelete.ItemUrlProperty) == null)
                {
                    ValidationError validationError = new ValidationError("Need to specify a SharePoint document URL.", 102);
                    validationErrors.Add(validationError);
                }
            }
            return validationErrors;
        }
    }

    [Serializable]
    class MarkLogicDeleteToolboxItem : ActivityToolboxItem
    {
        public MarkLogicDeleteToolboxItem()
            : base()
        {
            InitializeComponent();
        }
        public MarkLogicDeleteToolboxItem(Type type)
            : base(type)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Deserialize runs before InitializeComponent, so the fixed display name and description
        /// replace any restored values.
        /// </summary>
        private MarkLogicDeleteToolboxItem(SerializationInfo info, StreamingContext context)
        {
            Deserialize(info, context);
            InitializeComponent();
        }

        protected void InitializeComponent()
        {
            DisplayName = "MarkLogicDelete";
            Description = "MarkLogic Delete Document Activity";
        }
    }
}
