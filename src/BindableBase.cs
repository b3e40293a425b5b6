/*
 * Base for the UI-bound classes: SetProperty stores a value and raises PropertyChanged only if it
 * differs by Object.Equals, with the calling property's name filled in automatically.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MEC_Cinematic_Tools
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Reference types without an Equals override compare by identity, so a new Vector4
            // with equal coordinates still counts as a change.
            if (Object.Equals(storage, value)) return false;

            storage = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var eventHandler = this.PropertyChanged;
            if(eventHandler == null)
            {
                return;
            }
            eventHandler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
