/*
 * Workflow activity that asks ConnectorUtilities.DeleteDocument to act on the SharePoint document
 * named by WebUrl and ItemUrl, together with a designer and a theme that draw it on the workflow
 * design surface. Execute takes two steps in order: it configures the connector from the bindable
 * properties, then it calls the document operation with the MLSP and MLConnector objects that
 * configuration produced. A failed delete is always sent to MLLog.Error, whatever LogDirectory
 * holds, and its message includes the result code. The designer class has no members of its own.
 * It exists to attach MarkLogicDeleteDesignerTheme, whose constructor sets the border and
 * background colours.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using MarkLogicConnector;
using Activity = System.Workflow.ComponentModel.Activity;

namespace MarkLogicActivityLibrary {
    /// <summary>
    /// These attributes connect the activity to its validator, toolbox item and designer, which the
    /// workflow designer looks up through them.
    /// </summary>
    [ActivityValidator(typeof(MarkLogicDeleteValidator))]
    [ToolboxItem(typeof(MarkLogicDeleteToolboxItem))]
    [Designer(typeof(MarkLogicDeleteDesigner), typeof(IDesigner))]
    public class MarkLogicDelete : Activity
    {
  // user property
  [CategoryAttribute("Connector Data")]
  [DescriptionAttribute("MarkLogic Server connection string user credential (optional if connector feature installed).")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [ValidationOption(ValidationOption.Optional)]
  public string User
  {
    get 
    {
        // An unset and unbound dependency property returns null here, and that null is forwarded
        // to ConfigureConnector as is.
        return ((string)(base.GetValue(UserProperty)));
    }
    set {
        base.SetValue(UserProperty, value);
    }
  }
  /// <summary>
  /// Registering against MarkLogicDelete gives each instance its own User value in the dependency
  /// property store, separate from the other activities' User properties.
  /// </summary>
  public static DependencyProperty UserProperty = System.Workflow.ComponentModel.DependencyProperty.Register("User", typeof(System.String), typeof(MarkLogicDelete));

  // create password
  [CategoryAttribute("Connector Data")]
  [DescriptionAttribute("MarkLogic Server connection string password credential (optional if connector feature installed).")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [ValidationOption(ValidationOption.Optional)]
  public string Password
  {
    get 
    {
        return ((string)(base.GetValue(PasswordProperty)));
    }
    set {
        base.SetValue(PasswordProperty, value);
    }
  }
  public static DependencyProperty PasswordProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Password", typeof(System.String), typeof(MarkLogicDelete));


  // create host property
  [CategoryAttribute("Connector Data")]
  [DescriptionAttribute("MarkLogic Server connection string server host (optional if connector feature installed).")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [ValidationOption(ValidationOption.Optional)]
  public string Host
  {
    get 
    {
        return ((string)(base.GetValue(HostProperty)));
    }
    set {
        base.SetValue(HostProperty, value);
    }
  }
  public static DependencyProperty HostProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Host", typeof(System.String), typeof(MarkLogicDelete));

  // create port
  [CategoryAttribute("Connector Data")]
  [DescriptionAttribute("MarkLogic Server connection string server port (optional if connector feature installed).")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [ValidationOption(ValidationOption.Optional)]
  public string Port
  {
    get 
    {
        return ((string)(base.GetValue(PortProperty)));
    }
    set {
        base.SetValue(PortProperty, value);
    }
  }
  /// <summary>
  /// Port is stored as a string and passed through without parsing, so a non-numeric value only
  /// shows up as a ConfigureConnector failure.
  /// </summary>
  public static DependencyProperty PortProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Port", typeof(System.String), typeof(MarkLogicDelete));

  // create database
  [CategoryAttribute("Connector Data")]
  [DescriptionAttribute("MarkLogic Server connection string database specifier (optional).")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [ValidationOption(ValidationOption.Optional)]
  public string Database
  {
    get 
    {
        return ((string)(base.GetValue(DatabaseProperty)));
    }
    set {
        base.SetValue(DatabaseProperty, value);
    }
  }
  public static DependencyProperty DatabaseProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Database", typeof(System.String), typeof(MarkLogicDelete));


  // web URL string property
  [CategoryAttribute("SharePoint Document Information")]
  [DescriptionAttribute("SharePoint site URL of the document to be manipulated.")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [ValidationOption(ValidationOption.Required)]
  public string WebUrl
  {
    get 
    {
        return ((string)(base.GetValue(WebUrlProperty)));
    }
    set {
        base.SetValue(WebUrlProperty, value);
    }
  }
  /// <summary>
  /// WebUrl feeds both steps of Execute: connector configuration first, then DeleteDocument
  /// together with ItemUrl.
  /// </summary>
  public static DependencyProperty WebUrlProperty = System.Workflow.ComponentModel.DependencyProperty.Register("WebUrl", typeof(System.String), typeof(MarkLogicDelete));

  // Item URL string property
  [CategoryAttribute("SharePoint Document Information")]
  [DescriptionAttribute("SharePoint document URL of the document to be manipulated.")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [ValidationOption(ValidationOption.Required)]
  public string ItemUrl
  {
    get 
    {
        return ((string)(base.GetValue(ItemUrlProperty)));
    }
    set {
        base.SetValue(ItemUrlProperty, value);
    }
  }
  public static DependencyProperty ItemUrlProperty = System.Workflow.ComponentModel.DependencyProperty.Register("ItemUrl", typeof(System.String), typeof(MarkLogicDelete));

  // diagnostic directory
  [CategoryAttribute("Diagnostics")]
  [DescriptionAttribute("MarkLogic Server log directory (optional; does not override installed connector configuration).")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [ValidationOption(ValidationOption.Optional)]
  public string LogDirectory
  {
    get 
    {
        return ((string)(base.GetValue(LogDirectoryProperty)));
    }
    set {
        base.SetValue(LogDirectoryProperty, value);
    }
  }
  /// <summary>
  /// This value is forwarded to ConfigureConnector only. The failure logging in Execute does not
  /// check it.
  /// </summary>
  public static DependencyProperty LogDirectoryProperty = System.Workflow.ComponentModel.DependencyProperty.Register("LogDirectory", typeof(System.String), typeof(MarkLogicDelete));

  /// <summary>
  /// The constructor sets the default Name "MarkLogicDelete1" through InitializeComponent.
  /// </summary>
  public MarkLogicDelete() {
   InitializeComponent();
  }

  /// <summary>
  /// Returning Closed completes the activity within this single call, so the runtime schedules
  /// nothing further for it.
  /// </summary>
  protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext) 
  {
    string exceptionPrefix = "MarkLogicDelete.Execute";
    MLSP serverProperties = null;
    MLConnector myconnector = null;

    // If configuration fails, the activity throws before any delete is attempted, and the message
    // points at the site URL and port.
    if(!ConnectorUtilities.ConfigureConnector(WebUrl, User, Password, Host, Port, Database, LogDirectory,
                                out serverProperties,
                                out myconnector)) {
        throw new Exception("Unable to configure connector--check site URL and port number");
    }

    MLConnector.Code result;
    string msg;
    string [] identifiers;
    Dictionary<string, string> attrs;
    // DeleteDocument signals success by its return value and fills result and msg through out
    // parameters, and these are read below on failure.
    if (!ConnectorUtilities.DeleteDocument(myconnector,
                               serverProperties, 
                               WebUrl,
                               ItemUrl,
                               out result,
                               out msg,
                               out identifiers,
                               out attrs)) {
        // The error text joins the prefix, result's string form and msg. For example, a result
        // printing as X with msg M gives "MarkLogicDelete.Execute: X M".
        string err = exceptionPrefix + ": " + result + " " + msg;
        // The message is already built, so disposing the server properties before logging leaves
        // nothing below that depends on them.
        serverProperties.Dispose();
        // Logged unconditionally, unlike the copy activity, which logs only when LogDirectory is
        // non-empty.
        MLLog.Error(err);
        throw new Exception(err);
    }

    serverProperties.Dispose();
    // The success path disposes the server properties just as the failure path does before
    // returning Closed.
    return ActivityExecutionStatus.Closed;
  }

  /// <summary>
  /// DebuggerNonUserCode tells the debugger to step over this method.
  /// </summary>
  [DebuggerNonUserCode]
  private void InitializeComponent() {
    this.Name = "MarkLogicDelete1";
  }
 }

 /// <summary>
 /// This designer adds no behaviour, and the attribute is what selects the theme below when the
 /// activity is drawn.
 /// </summary>
 [ActivityDesignerThemeAttribute(typeof(MarkLogicDeleteDesignerTheme))]
 internal class MarkLogicDeleteDesigner : ActivityDesigner
 {
 }

 internal sealed class MarkLogicDeleteDesignerTheme : ActivityDesignerTheme
 {
  /// <summary>
  /// The owning WorkflowTheme is passed to the base class first. The settings that follow give a
  /// solid black border and a left-to-right gradient from silver to light blue.
  /// </summary>
  public MarkLogicDeleteDesignerTheme(WorkflowTheme theme)
   : base(theme) {
     this.BorderColor = Color.Black;
     this.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
     this.BackgroundStyle = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
     this.BackColorStart = Color.Silver;
     this.BackColorEnd = Color.LightBlue;
   }
 }
}
