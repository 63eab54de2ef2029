/*
 * Draws the copy activity in the workflow designer with a black solid border and a horizontal
 * gradient from silver to light blue. The designer links to the theme only through its attribute.
 */
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Workflow.ComponentModel.Design;
using System.Drawing.Drawing2D;

namespace MarkLogicActivityLibrary
{
    #region Copy Activity Designer/Theme

    [ActivityDesignerTheme(typeof(MarkLogicCopyDesignerTheme))]
    class MarkLogicCopyDesigner : ActivityDesigner
    {
        public MarkLogicCopyDesigner()
            : base()
        {
        }
    }

    /// <summary>
    /// The theme constructor sets its colours after the base constructor has run on the given
    /// workflow theme.
    /// </summary>
    internal sealed class MarkLogicCopyDesignerTheme : ActivityDesignerTheme
    {
        public MarkLogicCopyDesignerTheme(WorkflowTheme theme)
            : base(theme)
        {
            this.BorderColor = Color.Black;
            this.BorderStyle = DashStyle.Solid;
            this.BackgroundStyle = LinearGradientMode.Horizontal;
            this.BackColorStart = Color.Silver;
            this.BackColorEnd = Color.LightBlue;
        }
    }

    #endregion
}
