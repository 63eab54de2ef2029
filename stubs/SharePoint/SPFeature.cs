// Stand-in for Microsoft.SharePoint's features: an activated feature is a folder in the web's hidden
// folder _features, named by the feature's title, and its properties are the lines name=value of the
// file "properties" there, written by Properties.Update().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Microsoft.SharePoint
{
    public class SPFeatureCollection : IEnumerable
    {
        private readonly string dir;

        internal SPFeatureCollection(string dir)
        {
            this.dir = dir;
        }

        /// <summary>Activates the feature with this title on the web (SharePoint adds by feature id).</summary>
        public SPFeature Add(string title)
        {
            Directory.CreateDirectory(Path.Combine(dir, title));
            return new SPFeature(Path.Combine(dir, title));
        }

        public IEnumerator GetEnumerator()
        {
            List<SPFeature> features = new List<SPFeature>();
            if (Directory.Exists(dir))
                foreach (string d in Directory.GetDirectories(dir))
                    features.Add(new SPFeature(d));
            return features.GetEnumerator();
        }
    }

    public class SPFeature
    {
        internal SPFeature(string dir)
        {
            Definition = new SPFeatureDefinition(dir);
            Properties = new SPFeaturePropertyCollection(Path.Combine(dir, "properties"));
        }

        public SPFeatureDefinition Definition { get; private set; }

        public SPFeaturePropertyCollection Properties { get; private set; }
    }

    public class SPFeatureDefinition
    {
        internal SPFeatureDefinition(string dir)
        {
            RootDirectory = dir;
        }

        /// <summary>The feature's folder.</summary>
        public string RootDirectory { get; private set; }

        /// <summary>
        /// The culture is ignored and the title is the folder's name, where SharePoint returns the
        /// title localized for the given culture.
        /// </summary>
        public string GetTitle(CultureInfo cultureInfo)
        {
            return Path.GetFileName(RootDirectory);
        }
    }

    public class SPFeatureProperty
    {
        public SPFeatureProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }

    public class SPFeaturePropertyCollection : IEnumerable
    {
        private readonly string file;
        private readonly List<SPFeatureProperty> properties = new List<SPFeatureProperty>();

        internal SPFeaturePropertyCollection(string file)
        {
            this.file = file;
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    int eq = line.IndexOf('=');
                    properties.Add(new SPFeatureProperty(line.Substring(0, eq), line.Substring(eq + 1)));
                }
        }

        /// <summary>Replaces a property of the same name.</summary>
        public void Add(SPFeatureProperty property)
        {
            Remove(property.Name);
            properties.Add(property);
        }

        public void Remove(string name)
        {
            properties.RemoveAll(p => p.Name == name);
        }

        public void Update()
        {
            List<string> lines = new List<string>();
            foreach (SPFeatureProperty p in properties)
                lines.Add(p.Name + "=" + p.Value);
            File.WriteAllLines(file, lines);
        }

        public IEnumerator GetEnumerator()
        {
            return properties.GetEnumerator();
        }
    }

    public class SPFeatureReceiverProperties
    {
        public SPFeatureReceiverProperties(SPFeature feature)
        {
            Feature = feature;
        }

        public SPFeature Feature { get; private set; }

        public SPFeatureDefinition Definition
        {
            get { return Feature.Definition; }
        }
    }

    public abstract class SPFeatureReceiver
    {
        public abstract void FeatureActivated(SPFeatureReceiverProperties properties);

        public abstract void FeatureDeactivating(SPFeatureReceiverProperties properties);

        public abstract void FeatureInstalled(SPFeatureReceiverProperties properties);

        public abstract void FeatureUninstalling(SPFeatureReceiverProperties properties);
    }
}
