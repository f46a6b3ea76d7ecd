/*
 * Holds one poem: the recipient group in LineOne and the poem text in LineTwo, and raises
 * PropertyChanged, naming the changed property, whenever either is set to a different value.
 */
using System;
using System.ComponentModel;

namespace Поздравления
{
	public class ItemViewModel : INotifyPropertyChanged
	{
		private string _lineOne;
		private string _lineTwo;

		public string LineOne
		{
			get
			{
				return _lineOne;
			}
			set
			{
				if (value != _lineOne)
				{
					_lineOne = value;
					NotifyPropertyChanged("LineOne");
				}
			}
		}
		public string LineTwo
		{
			get
			{
				return _lineTwo;
			}
			set
			{
				if (value != _lineTwo)
				{
					_lineTwo = value;
					NotifyPropertyChanged("LineTwo");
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
