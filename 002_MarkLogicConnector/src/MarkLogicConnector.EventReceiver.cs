/*
 * SharePoint feature receiver that, on activation, writes a fixed set of MarkLogic connection and
 * logging settings into the feature's property bag and saves them. The install, uninstall and
 * deactivation hooks do nothing.
 */
using System.Security.Permissions;
using Microsoft.SharePoint;

namespace MarkLogicConnector
{
    /// <summary>
    /// Feature Receiver for the MarkLogic Connector feature.
    /// </summary>
    public class FeatureReceiver : SPFeatureReceiver
    {
        /// <summary>
        /// Installing and uninstalling do nothing, so settings exist only after activation.
        /// </summary>
        public override void FeatureInstalled(SPFeatureReceiverProperties properties)
        {
        }
        public override void FeatureUninstalling(SPFeatureReceiverProperties properties)
        {
        }

        public override void FeatureActivated(SPFeatureReceiverProperties properties)
        {
            // Initialize the properties for the MarkLogic Core Services
            SPFeatureProperty p = null;
            // Host, port, user, password and content base all start as empty strings, to be filled
            // in later.
            p = new SPFeatureProperty("connHost", "");
            properties.Feature.Properties.Add(p);
            
            p = new SPFeatureProperty("connPort", "");
            properties.Feature.Properties.Add(p);
            
            p = new SPFeatureProperty("connUser", "");
            properties.Feature.Properties.Add(p);
            
            p = new SPFeatureProperty("connPassword", "");
            properties.Feature.Properties.Add(p);
            
            p = new SPFeatureProperty("connContentBase", "");
            properties.Feature.Properties.Add(p);
            
            // The logging directory defaults to the feature's root directory
            p = new SPFeatureProperty("logDirectory", properties.Definition.RootDirectory);
            properties.Feature.Properties.Add(p);
            
            // Property values are strings, so the threshold is stored as text.
            p = new SPFeatureProperty("logThresholdPriority", "5");
            properties.Feature.Properties.Add(p);
            
            // Update runs once, after all seven properties are added, to save them together.
            properties.Feature.Properties.Update();
        }

        /// <summary>
        /// Deactivation leaves the stored properties in place.
        /// </summary>
        public override void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
        }
    }
}
