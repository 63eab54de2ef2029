// Does the workflow host's part for the activities of MarkLogicActivityLibrary, over the workflow stand-in:
// places an activity in a workflow, checks it with the validator its [ActivityValidator] names, then runs it.
using System;
using System.Reflection;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using MarkLogicActivityLibrary;

namespace Host
{
    public static class ActivityCommands
    {
        // copy|delete WEBURL ITEMURL [OPTIONS], invoke WEBURL MODULE BINDINGS [OPTIONS]
        public static int Run(string[] args)
        {
            Activity activity = Build(args);
            if (activity == null)
            {
                Console.Error.WriteLine(Program.Usage);
                return 2;
            }
            new CompositeActivity().Activities.Add(activity);
            ValidationErrorCollection errors = Check(activity);
            foreach (ValidationError error in errors)
                Console.Error.WriteLine("error " + error.ErrorNumber + ": " + error.ErrorText);
            if (errors.Count > 0)
                return 1;
            new ActivityExecutionContext(activity).Execute();
            MarkLogicInvoke invoke = activity as MarkLogicInvoke;
            if (invoke != null)
                Console.WriteLine(invoke.ModuleResponse);
            return 0;
        }

        // The activity the command names, with its properties set from the arguments; null if they don't fit.
        public static Activity Build(params string[] args)
        {
            int fixedCount = args[0] == "invoke" ? 4 : 3;
            if (args.Length < fixedCount || (args.Length - fixedCount) % 2 != 0)
                return null;
            Activity activity;
            switch (args[0])
            {
                case "copy": activity = new MarkLogicCopy { WebUrl = args[1], ItemUrl = args[2] }; break;
                case "delete": activity = new MarkLogicDelete { WebUrl = args[1], ItemUrl = args[2] }; break;
                case "invoke": activity = new MarkLogicInvoke { WebUrl = args[1], ModuleName = args[2], VariableBindings = args[3] }; break;
                default: return null;
            }
            for (int i = fixedCount; i < args.Length; i += 2)
            {
                string property = args[i] switch
                {
                    "--host" => "Host", "--port" => "Port", "--user" => "User", "--password" => "Password",
                    "--database" => "Database", "--log" => "LogDirectory", _ => null
                };
                if (property == null)
                    return null;
                activity.GetType().GetProperty(property).SetValue(activity, args[i + 1]);
            }
            return activity;
        }

        // What the validator named by the activity's [ActivityValidator] reports.
        public static ValidationErrorCollection Check(Activity activity)
        {
            Type validatorType = activity.GetType().GetCustomAttribute<ActivityValidatorAttribute>().ValidatorType;
            return ((ActivityValidator)Activator.CreateInstance(validatorType)).Validate(new ValidationManager(), activity);
        }
    }
}
