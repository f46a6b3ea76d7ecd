/*
 * Holds one bindable history entry made of three string properties. Each setter stores a new value
 * in its private field and then raises PropertyChanged with the property's name, so bound controls
 * read the value again; setting an equal value does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.ComponentModel;

namespace Поздравления
{
    public class ItemViewHistory : INotifyPropertyChanged
    {
        private string _img;
        public string img
        {

            get { return _img; }
            set
            {
                // String != compares contents, so assigning an equal string, or null over null,
                // raises no event.
                if (value != _img)
                {
                    _img = value;
                    // The name passed must match the property name exactly, or bound controls will
                    // not refresh.
                    NotifyPropertyChanged("img");
                }
            }
        }
        private string _txt;

        public string txt
        {
            get { return _txt; }
            set
            {
                if (value != _txt)
                {
                    _txt = value;
                    NotifyPropertyChanged("txt");
                }
            }
        }
        private string _number;

        public string number
        {
            get { return _number; }
            set
            {
                if (value != _number)
                {
                    _number = value;
                    NotifyPropertyChanged("number");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        // Used to notify Silverlight that a property has changed.
        private void NotifyPropertyChanged(string propertyName)
        {
            // When no handler is attached, the event is null and invoking it would throw.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion


    }
}
