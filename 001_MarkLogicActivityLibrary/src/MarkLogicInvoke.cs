/*
 * Workflow activity that runs a named MarkLogic module with variables parsed from a binding string
 * and stores the module's output in a property that other activities can bind to. The same file
 * holds its toolbox item, designer and theme. Execute configures the connector from the connection
 * properties and WebUrl, turns VariableBindings into a dictionary with
 * MLConnector.QueryStringToDict, calls ModuleInvoke, and joins the returned strings into
 * ModuleResponse. Configuration must succeed before the module is called, and once the call has
 * been made, serverProperties is disposed whether it succeeded or failed. The toolbox item sets
 * the name and description shown in the toolbox, and the designer only carries the theme
 * attribute.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using MarkLogicConnector;
using Activity = System.Workflow.ComponentModel.Activity;

namespace MarkLogicActivityLibrary
{
 /// <summary>
 /// These attributes link the activity to its designer, validator and toolbox item, which the
 /// workflow designer resolves through these types.
 /// </summary>
 [Designer(typeof(MarkLogicInvokeDesigner), typeof(IDesigner))]
 [ActivityValidator(typeof(MarkLogicInvokeValidator))]
 [ToolboxItem(typeof(MarkLogicInvokeToolboxItem))]
 public class MarkLogicInvoke : Activity
 {
  /// <summary>
  /// The constructor gives the activity the default Name "MarkLogicInvoke" through
  /// InitializeComponent.
  /// </summary>
  public MarkLogicInvoke()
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
        // Like every property here, this reads the dependency property store, so an unset and
        // unbound value comes back as null.
        return ((string)(base.GetValue(UserProperty)));
    }
    set {
        base.SetValue(UserProperty, value);
    }
  }
  /// <summary>
  /// Registration against MarkLogicInvoke keeps this User value separate from the same-named
  /// properties on the other activities.
  /// </summary>
  public static DependencyProperty UserProperty = System.Workflow.ComponentModel.DependencyProperty.Register("User", typeof(System.String), typeof(MarkLogicInvoke));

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
  public static DependencyProperty PasswordProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Password", typeof(System.String), typeof(MarkLogicInvoke));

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
  public static DependencyProperty HostProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Host", typeof(System.String), typeof(MarkLogicInvoke));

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
  /// Port is text and goes unchanged to ConfigureConnector, so an invalid value surfaces only as
  /// the configuration failure in Execute.
  /// </summary>
  public static DependencyProperty PortProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Port", typeof(System.String), typeof(MarkLogicInvoke));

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
  public static DependencyProperty DatabaseProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Database", typeof(System.String), typeof(MarkLogicInvoke));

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
  /// This value is only forwarded to ConfigureConnector, and Execute itself writes nothing to the
  /// log.
  /// </summary>
  public static DependencyProperty LogDirectoryProperty = System.Workflow.ComponentModel.DependencyProperty.Register("LogDirectory", typeof(System.String), typeof(MarkLogicInvoke));

  // web URL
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
  /// WebUrl is used only for connector configuration here, because this activity calls a module
  /// rather than working on a single document URL.
  /// </summary>
  public static DependencyProperty WebUrlProperty = System.Workflow.ComponentModel.DependencyProperty.Register("WebUrl", typeof(System.String), typeof(MarkLogicInvoke));

  // module name
  [CategoryAttribute("MarkLogic Invoke")]
  [DescriptionAttribute("MarkLogic module name.")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [ValidationOption(ValidationOption.Required)]
  public string ModuleName
  {
    get 
    {
        return ((string)(base.GetValue(ModuleNameProperty)));
    }
    set {
        base.SetValue(ModuleNameProperty, value);
    }
  }
  /// <summary>
  /// The module name is handed unchanged to ModuleInvoke when Execute runs.
  /// </summary>
  public static DependencyProperty ModuleNameProperty = System.Workflow.ComponentModel.DependencyProperty.Register("ModuleName", typeof(System.String), typeof(MarkLogicInvoke));

  // variable bindings (uri-encoded parameters)
  [CategoryAttribute("MarkLogic Invoke")]
  [DescriptionAttribute("MarkLogic module variable bindings.")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [ValidationOption(ValidationOption.Required)]
  public string VariableBindings
  {
    get 
    {
        return ((string)(base.GetValue(VariableBindingsProperty)));
    }
    set {
        base.SetValue(VariableBindingsProperty, value);
    }
  }  
  /// <summary>
  /// The whole string goes to MLConnector.QueryStringToDict at execution time, and the resulting
  /// dictionary is the only variable input ModuleInvoke receives.
  /// </summary>
  public static DependencyProperty VariableBindingsProperty = System.Workflow.ComponentModel.DependencyProperty.Register("VariableBindings", typeof(System.String), typeof(MarkLogicInvoke));

  // module response
  [CategoryAttribute("MarkLogic Invoke")]
  [DescriptionAttribute("MarkLogic module response.")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
  [ValidationOption(ValidationOption.Required)]
  public string ModuleResponse
  {
    get 
    {
        return ((string)(base.GetValue(ModuleResponseProperty)));
    }
    set {
        base.SetValue(ModuleResponseProperty, value);
    }
  }
  /// <summary>
  /// Although this is an output, it is a dependency property, so later activities can bind to it.
  /// Execute overwrites it on every run, which replaces any design-time value.
  /// </summary>
  public static DependencyProperty ModuleResponseProperty = System.Workflow.ComponentModel.DependencyProperty.Register("ModuleResponse", typeof(System.String), typeof(MarkLogicInvoke));

  /// <summary>
  /// DebuggerNonUserCode lets the debugger step over this method.
  /// </summary>
  [DebuggerNonUserCode]
  private void InitializeComponent()
  {
    this.Name = "MarkLogicInvoke";
  }

  /// <summary>
  /// The module call completes inside this method, and returning Closed tells the runtime that the
  /// activity is finished.
  /// </summary>
  protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext) 
  {
    string exceptionPrefix = "MarkLogicInvoke.Execute";
    MLSP serverProperties = null;
    MLConnector myconnector = null;

    // No module is invoked unless configuration succeeds and has produced serverProperties and
    // myconnector.
    if(!ConnectorUtilities.ConfigureConnector(WebUrl, User, Password, Host, Port, Database, LogDirectory,
                                out serverProperties,
                                out myconnector)) {
        throw new Exception("Unable to configure connector--check site URL and port number");
    }

    // VariableBindings is parsed here, once per execution, so a binding that changes between runs
    // is picked up each time.
    Dictionary<string, string> vars = MLConnector.QueryStringToDict(VariableBindings);
    string [] results = null;
    // ModuleResponse is cleared before the call so that output from an earlier execution is never
    // left behind or appended to.
    ModuleResponse = "";
    // ModuleInvoke reports success by its return value and fills results through ref. Each element
    // is appended in order with no separator, so {"<a/>", "<b/>"} gives "<a/><b/>".
    if (myconnector.ModuleInvoke(ModuleName, vars, ref results)) {
        foreach (string response in results) {
            ModuleResponse += response;
        }
    } else {
        // On failure the connector's LastErrorMsg supplies the reason, producing
        // "MarkLogicInvoke.Execute: reason", and the exception is thrown without being logged.
        string err = String.Format("{0}: {1}", exceptionPrefix, myconnector.LastErrorMsg);
        serverProperties.Dispose();
        throw new Exception(err);
    }

    serverProperties.Dispose();
    return ActivityExecutionStatus.Closed;
  }
 }

 /// <summary>
 /// The toolbox item is marked Serializable and has the private (SerializationInfo,
 /// StreamingContext) constructor, which lets the toolbox store it and recreate it.
 /// </summary>
 [Serializable]
 internal class MarkLogicInvokeToolboxItem : ActivityToolboxItem
 {
  /// <summary>
  /// The parameterless constructor still calls InitializeComponent, so even an item built without a
  /// type shows the fixed name and description.
  /// </summary>
  public MarkLogicInvokeToolboxItem()
   : base() 
  { 
   InitializeComponent(); 
  }

  /// <summary>
  /// The base class receives the activity type, and the display text is set afterwards.
  /// </summary>
  public MarkLogicInvokeToolboxItem(Type type)
   : base(type) 
  { 
   InitializeComponent(); 
  }

  /// <summary>
  /// Deserialize restores the stored state first and InitializeComponent runs after it, so the
  /// fixed DisplayName and Description replace whatever values were restored.
  /// </summary>
  private MarkLogicInvokeToolboxItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
   : base() 
  { 
   Deserialize(info, context); 
   InitializeComponent(); 
  }

  /// <summary>
  /// All three constructors call this method, so every instance shows the same name and description
  /// however it was created.
  /// </summary>
  protected void InitializeComponent() {
   this.DisplayName = "MarkLogicInvoke";
   this.Description = "MarkLogic Invoke Activity";
  }
 }

 /// <summary>
 /// The designer has no members of its own and only attaches MarkLogicInvokeDesignerTheme through
 /// this attribute.
 /// </summary>
 [ActivityDesignerThemeAttribute(typeof(MarkLogicInvokeDesignerTheme))]
 internal class MarkLogicInvokeDesigner : ActivityDesigner
 {
 }

 internal sealed class MarkLogicInvokeDesignerTheme : ActivityDesignerTheme
 {
  /// <summary>
  /// The theme settings match the delete activity's theme: a solid black border and a horizontal
  /// silver-to-light-blue gradient applied after the base theme is set up.
  /// </summary>
  public MarkLogicInvokeDesignerTheme(WorkflowTheme theme)
   : base(theme) {
    this.BorderColor = Color.Black;
    this.BorderStyle = DashStyle.Solid;
    this.BackgroundStyle = LinearGradientMode.Horizontal;
    this.BackColorStart = Color.Silver;
    this.BackColorEnd = Color.LightBlue;
   }
 }
}
