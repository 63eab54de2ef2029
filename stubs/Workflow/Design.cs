// Stands in for Windows Workflow Foundation 3's System.Workflow.ComponentModel (namespace .Design):
// toolbox items, designers and designer themes, as plain holders.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace System.Workflow.ComponentModel.Design
{
    [Serializable]
    public class ActivityToolboxItem
    {
        public ActivityToolboxItem()
        {
        }

        public ActivityToolboxItem(Type type)
        {
            DisplayName = type.Name;
        }

        public string DisplayName { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Restores only DisplayName and Description; the library's ToolboxItem.Deserialize, its
        /// base there, also restores its other properties.
        /// </summary>
        protected virtual void Deserialize(SerializationInfo info, StreamingContext context)
        {
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == "DisplayName")
                {
                    DisplayName = (string)entry.Value;
                }
                else if (entry.Name == "Description")
                {
                    Description = (string)entry.Value;
                }
            }
        }
    }

    public class ActivityDesigner
    {
    }

    public class WorkflowTheme
    {
    }

    public class ActivityDesignerTheme
    {
        /// <summary>
        /// The theme is ignored; the library's designer theme keeps it as ContainingTheme.
        /// </summary>
        public ActivityDesignerTheme(WorkflowTheme theme)
        {
        }

        public Color BorderColor { get; set; }
        public DashStyle BorderStyle { get; set; }
        public LinearGradientMode BackgroundStyle { get; set; }
        public Color BackColorStart { get; set; }
        public Color BackColorEnd { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityDesignerThemeAttribute : Attribute
    {
        public ActivityDesignerThemeAttribute(Type designerThemeType)
        {
        }
    }
}
