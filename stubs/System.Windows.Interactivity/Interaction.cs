// Stand-in for the Blend interactivity library (System.Windows.Interactivity: Interaction, BehaviorCollection, Behavior),
// which NuGet does not serve. Only what 015's LabelHelper.AddDragBehaviors calls.
using System.Collections.ObjectModel;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Behaviours attached to an element; each one added is attached to that element.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var collection = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (collection == null)
            {
                collection = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, collection);
            }
            return collection;
        }
    }

    public class BehaviorCollection : Collection<Behavior>
    {
        private readonly DependencyObject owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }
    }

    public abstract class Behavior
    {
        public DependencyObject AssociatedObject { get; private set; }

        /// <summary>
        /// Attaching a behaviour that is already attached to another element just moves it in this
        /// stub; the Blend library throws InvalidOperationException instead.
        /// </summary>
        public void Attach(DependencyObject obj)
        {
            AssociatedObject = obj;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }
    }
}
