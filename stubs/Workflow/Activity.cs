// Stands in for Windows Workflow Foundation 3's System.Workflow.ComponentModel: an activity keeps its
// property values in dependency-property storage, sits in a composite that sets its Parent, and a host
// runs it through an ActivityExecutionContext. Only the members the activity library calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Workflow.ComponentModel
{
    public enum ActivityExecutionStatus
    {
        Closed
    }

    // A property's key in an activity's storage.
    public sealed class DependencyProperty
    {
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType)
        {
            return new DependencyProperty();
        }
    }

    // A binding of a property to a member (path) of another activity (name) of the workflow; the
    // validators only ask whether a property has one.
    public sealed class ActivityBind
    {
        public ActivityBind(string name, string path)
        {
        }
    }

    public class Activity
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        private readonly Dictionary<DependencyProperty, ActivityBind> bindings = new Dictionary<DependencyProperty, ActivityBind>();

        public string Name { get; set; }

        public CompositeActivity Parent { get; internal set; }

        public object GetValue(DependencyProperty dependencyProperty)
        {
            object value;
            return values.TryGetValue(dependencyProperty, out value) ? value : null;
        }

        public void SetValue(DependencyProperty dependencyProperty, object value)
        {
            values[dependencyProperty] = value;
        }

        public ActivityBind GetBinding(DependencyProperty dependencyProperty)
        {
            ActivityBind bind;
            return bindings.TryGetValue(dependencyProperty, out bind) ? bind : null;
        }

        // What a workflow designer does when it binds a property (the validators accept a bound property).
        public void SetBinding(DependencyProperty dependencyProperty, ActivityBind bind)
        {
            bindings[dependencyProperty] = bind;
        }

        protected internal virtual ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            return ActivityExecutionStatus.Closed;
        }
    }

    // A workflow: the activities added to it get it as their Parent.
    public class CompositeActivity : Activity
    {
        private readonly ActivityCollection activities;

        public CompositeActivity()
        {
            activities = new ActivityCollection(this);
        }

        public ActivityCollection Activities
        {
            get { return activities; }
        }
    }

    public sealed class ActivityCollection : Collection<Activity>
    {
        private readonly CompositeActivity owner;

        internal ActivityCollection(CompositeActivity owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Activity item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
        }
    }

    // What the workflow runtime hands an activity when it runs it; a host runs an activity with Execute().
    public sealed class ActivityExecutionContext
    {
        private readonly Activity activity;

        public ActivityExecutionContext(Activity activity)
        {
            this.activity = activity;
        }

        public ActivityExecutionStatus Execute()
        {
            return activity.Execute(this);
        }
    }
}
