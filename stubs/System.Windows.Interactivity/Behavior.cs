// Stand-in for the System.Windows.Interactivity package, which no registry serves: only the
// Behavior<T> members that Norbezo's TextBox behaviours use.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// Attaches to one object of type T; Attach and Detach call the hooks that derived behaviours
    /// override.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        /// <summary>
        /// An object that is not a T leaves AssociatedObject null, for OnAttached to reject.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject as T;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
