/*
 * Gives design-time support to the copy activity. The validator throws when given anything other
 * than a MarkLogicCopy. For an activity with a parent, it adds error 101 when WebUrl is neither
 * set nor bound, and error 102 when ItemUrl is neither set nor bound. The toolbox item sets its
 * display name and description in every constructor.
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
    [ActivityValidator(typeof(MarkLogicCopyValidator))]
    [ToolboxItem(typeof(MarkLogicCopyToolboxItem))]
    [Designer(typeof(MarkLogicCopyDesigner), typeof(IDesigner))]
    [Description("MarkLogic Copy Activity")]
    public class MarkLogicCopyValidator : ActivityValidator
    {
        /// <summary>
        /// Base validation results come first, and the two URL checks are added to the same
        /// collection.
        /// </summary>
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            MarkLogicCopy copyActivity = obj as MarkLogicCopy;
            if (copyActivity == null)
            {
                throw new InvalidOperationException();
            }
            ValidationErrorCollection validationErrors = base.Validate(manager, obj);
            // An activity with no parent is the root being designed, so its URL checks are
            // skipped.
            if (copyActivity.Parent != null)
            {
                if (string.IsNullOrEmpty(copyActivity.WebUrl) && copyActivity.GetBinding(MarkLogicCopy.WebUrlProperty) == null)
                {
                    ValidationError validationError = new ValidationError("Need to specify a SharePoint web URL.", 101);
                    validationErrors.Add(validationError);
                }
                if (string.IsNullOrEmpty(copyActivity.ItemUrl) && copyActivity.GetBinding(MarkLogicCopy.ItemUrlProperty) == null)
                {
                    ValidationError validationError = new ValidationError("Need to specify a SharePoint document URL.", 102);
                    validationErrors.Add(validationError);
                }
            }
            return validationErrors;
        }
    }

    [Serializable]
    class MarkLogicCopyToolboxItem : ActivityToolboxItem
    {
        public MarkLogicCopyToolboxItem()
            : base()
        {
            InitializeComponent();
        }
        public MarkLogicCopyToolboxItem(Type type)
            : base(type)
        {
            InitializeComponent();
        }
        /// <summary>
        /// Deserialization restores the base state, and the names are then applied again on top of
        /// it.
        /// </summary>
        private MarkLogicCopyToolboxItem(SerializationInfo info, StreamingContext context)
        {
            Deserialize(info, context);
            InitializeComponent();
        }

        protected void InitializeComponent()
        {
            DisplayName = "MarkLogicCopy";
            Description = "MarkLogic Copy Activity";
        }
    }


}
