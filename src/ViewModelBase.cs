using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LaunchNotebook
{
    /// <summary>
    /// VM base
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Notify property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify that a property changed
        /// </summary>
        /// <param name="propertyName">Name of the property that changed</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // The null check skips raising when no handler is attached, so notifying with no
            // subscribers is a no-op.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Notify that a property changed, defaulting to the calling member's name
        /// </summary>
        /// <param name="propertyName">Name of the property that changed</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no argument, the compiler supplies the calling member's name, so a property
            // setter can call this bare.
            NotifyPropertyChanged(propertyName);
        }
    }

}
