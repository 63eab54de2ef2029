// Does SharePoint's part for the hosted code, over the SharePoint stand-in (SHAREPOINT_ROOT):
// activates the connector's feature, sets its properties as the settings page would, and raises item events.
using System;
using System.Reflection;
using Microsoft.SharePoint;
using MarkLogicConnector;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Shared with ActivityCommands.Run, which prints it when the activity arguments don't fit.
        /// </summary>
        internal const string Usage = "usage: activate WEBURL | set WEBURL NAME VALUE | event NAME WEBURL BEFOREURL AFTERURL\n"
            + "     | copy|delete WEBURL ITEMURL [OPTIONS] | invoke WEBURL MODULE BINDINGS [OPTIONS]\n"
            + "OPTIONS: --host H --port P --user U --password W --database D --log DIR";

        /// <summary>
        /// Returns 0 on success, 1 when a command fails or throws, and 2 when the arguments match
        /// no command or the event names no method.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                // An empty command line maps to "" and falls through to the usage text instead of
                // indexing past the array. The when guards demand exact counts, so "set WEBURL
                // NAME" prints usage; copy, delete and invoke are passed on whole, and
                // ActivityCommands checks their counts.
                switch (args.Length > 0 ? args[0] : "")
                {
                    case "activate" when args.Length == 2: return Activate(args[1]);
                    case "set" when args.Length == 4: return Set(args[1], args[2], args[3]);
                    case "event" when args.Length == 5: return Event(args[1], args[2], args[3], args[4]);
                    case "copy": case "delete": case "invoke": return ActivityCommands.Run(args);
                    default:
                        Console.Error.WriteLine(Usage);
                        return 2;
                }
            }
            catch (Exception e)
            {
                // MethodInfo.Invoke in Event wraps anything the handler throws in a
                // TargetInvocationException, as do Activator.CreateInstance and
                // PropertyInfo.SetValue in ActivityCommands, so the inner exception carries the
                // message worth printing.
                Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException.Message : e.Message);
                return 1;
            }
        }

        // Activates the feature on the web and runs its receiver.
        static int Activate(string webUrl)
        {
            using (SPSite site = new SPSite(webUrl))
            using (SPWeb web = site.OpenWeb())
            {
                // The feature is added before its receiver runs, and the using blocks dispose web
                // and site even if FeatureActivated throws.
                SPFeature feature = web.Features.Add("MarkLogic Connector");
                new FeatureReceiver().FeatureActivated(new SPFeatureReceiverProperties(feature));
            }
            return 0;
        }

        static int Set(string webUrl, string name, string value)
        {
            using (MLSP sp = new MLSP(webUrl))
            {
                if (!sp.IsValid())
                {
                    Console.Error.WriteLine(webUrl + ": the MarkLogic Connector feature is not activated");
                    return 1;
                }
                sp.SetPropValue(name, value);
            }
            return 0;
        }

        // NAME is the receiver's method: ItemAdded, ItemUpdated, ItemCheckedIn, ItemFileMoved, ItemDeleted, ...
        static int Event(string name, string webUrl, string beforeUrl, string afterUrl)
        {
            // GetMethod with a type array finds only public methods, inherited ones included,
            // whose single parameter is SPItemEventProperties; names are matched case-sensitively,
            // so "itemadded" is reported as unknown.
            MethodInfo handler = typeof(MLItemEventReceiver).GetMethod(name, new Type[] { typeof(SPItemEventProperties) });
            if (handler == null)
            {
                Console.Error.WriteLine("unknown item event " + name);
                return 2;
            }
            handler.Invoke(new MLItemEventReceiver(), new object[] { new SPItemEventProperties(webUrl, beforeUrl, afterUrl) });
            return 0;
        }
    }
}
