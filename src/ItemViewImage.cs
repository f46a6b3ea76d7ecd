/*
 * Holds the two picture paths of one gallery row and raises PropertyChanged, naming the changed
 * property, whenever either path is set to a different value, so bound images can reload.
 */
using System;
using System.ComponentModel;
using System.IO.IsolatedStorage;

namespace Поздравления
{
	public class ItemViewImage : INotifyPropertyChanged
	{
        private string _iPath0;
        private string _iPath1;

		/// <summary>
		/// Пример свойства ViewModel; это свойство используется в представлении для отображения его значения с помощью привязки
		/// </summary>
		public string iPath0
		{
			get
			{
                return _iPath0;
			}
			set
			{
                // Comparison is by string value; assigning an equal path, or null when the path is
                // already null, raises nothing.
                if (value != _iPath0)
				{
                    _iPath0 = value;
					NotifyPropertyChanged("iPath0");
				}
			}
		}
        public string iPath1
        {
            get
            {
                return _iPath1;
            }
            set
            {
                if (value != _iPath1)
                {
                    _iPath1 = value;
                    NotifyPropertyChanged("iPath1");
                }
            }
        }

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (null != handler)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
