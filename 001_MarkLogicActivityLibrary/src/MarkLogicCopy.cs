/*
 * Workflow activity whose Execute method sets up a MarkLogic connector from its bindable
 * properties and then passes the SharePoint web and item URLs to ConnectorUtilities.CopyDocument.
 * Every setting is a workflow dependency property, so a value can come from the property grid or
 * from a binding to another activity, and it is read when Execute runs. The order is fixed:
 * ConfigureConnector must succeed first, because it produces the MLSP and MLConnector objects that
 * CopyDocument then uses. A failure in either step ends the activity with an exception. On success
 * the server properties are disposed and the activity closes within the same call.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Diagnostics;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using MarkLogicConnector;
using Activity = System.Workflow.ComponentModel.Activity;

namespace MarkLogicActivityLibrary {
    /// <summary>
    /// These attributes link the activity to its toolbox entry, designer and validator types, which
    /// the workflow designer resolves through them.
    /// </summary>
    [ToolboxItem(typeof(MarkLogicCopyToolboxItem))]
    [Designer(typeof(MarkLogicCopyDesigner), typeof(IDesigner))]
    [ActivityValidator(typeof(MarkLogicCopyValidator))]
    public class MarkLogicCopy : Activity
    {
     /// <summary>
     /// InitializeComponent gives each new instance the default Name "MarkLogicCopy1".
     /// </summary>
     public MarkLogicCopy()
     {
       InitializeComponent();
     }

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
        // GetValue reads the activity's dependency property store, so an unset and unbound
        // property yields null, and that null is what ConfigureConnector receives.
        return ((string)(base.GetValue(UserProperty)));
    }
    set {
        base.SetValue(UserProperty, value);
    }
  }
  /// <summary>
  /// Static registration gives every MarkLogicCopy instance its own User slot in the property
  /// store, and the wrapper above only forwards to that slot.
  /// </summary>
  public static DependencyProperty UserProperty = System.Workflow.ComponentModel.DependencyProperty.Register("User", typeof(System.String), typeof(MarkLogicCopy));

  // connection string password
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
  public static DependencyProperty PasswordProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Password", typeof(System.String), typeof(MarkLogicCopy));

  // connection string host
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
  public static DependencyProperty HostProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Host", typeof(System.String), typeof(MarkLogicCopy));

  // connection string port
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
  /// Port is kept as text rather than a number, and whatever is entered goes unchanged to
  /// ConfigureConnector, whose failure message names the port as a likely cause.
  /// </summary>
  public static DependencyProperty PortProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Port", typeof(System.String), typeof(MarkLogicCopy));

  // connection string database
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
  public static DependencyProperty DatabaseProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Database", typeof(System.String), typeof(MarkLogicCopy));


  // web URL
  [CategoryAttribute("SharePoint Document Information")]
  [DescriptionAttribute("SharePoint web URL of the document to be manipulated.")]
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
  /// WebUrl is used twice: ConfigureConnector receives it along with the connection settings, and
  /// CopyDocument receives it again together with ItemUrl.
  /// </summary>
  public static DependencyProperty WebUrlProperty = System.Workflow.ComponentModel.DependencyProperty.Register("WebUrl", typeof(System.String), typeof(MarkLogicCopy));

  // item URL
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
  public static DependencyProperty ItemUrlProperty = System.Workflow.ComponentModel.DependencyProperty.Register("ItemUrl", typeof(System.String), typeof(MarkLogicCopy));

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
  /// Besides being passed to ConfigureConnector, this value decides in Execute whether a copy
  /// failure is written to the debug log.
  /// </summary>
  public static DependencyProperty LogDirectoryProperty = System.Workflow.ComponentModel.DependencyProperty.Register("LogDirectory", typeof(System.String), typeof(MarkLogicCopy));


  /// <summary>
  /// Execution is synchronous: returning Closed tells the workflow runtime that the activity has
  /// finished, so nothing here waits on an event or schedules child work.
  /// </summary>
  protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext) 
  {
    string exceptionPrefix = "MarkLogicCopy.Execute";
    MLSP serverProperties = null;
    MLConnector myconnector = null;

    // ConfigureConnector fills serverProperties and myconnector through out parameters. When it
    // returns false, no copy is attempted and the exception points at the site URL and port.
    if(!ConnectorUtilities.ConfigureConnector(WebUrl, User, Password, Host, Port, Database, LogDirectory,
                                out serverProperties,
                                out myconnector)) {
        throw new Exception("Unable to configure connector--check site URL and port number");
    }

    MLConnector.Code result;
    string msg;
    string [] identifiers;
    Dictionary<string, string> attrs;
    // Success is reported by the return value, and on failure msg carries the reason. For example,
    // a msg of "not found" becomes "MarkLogicCopy.Execute: not found".
    if (!ConnectorUtilities.CopyDocument(myconnector,
                               serverProperties, 
                               WebUrl,
                               ItemUrl,
                               out result,
                               out msg,
                               out identifiers,
                               out attrs)) {
        string err = exceptionPrefix + ": " + msg;
        // Logging happens only when a log directory was given: null and "" both skip MLLog.Debug,
        // but the exception below is thrown in every case.
        if(LogDirectory != null && LogDirectory.CompareTo("")!=0) {
          MLLog.Debug(err);
        }
        // Disposing before the throw means the failure path releases the server properties just as
        // the success path below does.
        serverProperties.Dispose();
        throw new Exception(err);
    }

    serverProperties.Dispose();
    return ActivityExecutionStatus.Closed;
  }

  /// <summary>
  /// DebuggerNonUserCode makes the debugger step over this method.
  /// </summary>
  [DebuggerNonUserCode]
  private void InitializeComponent()
  {
    this.Name = "MarkLogicCopy1";
  }
 }
}
