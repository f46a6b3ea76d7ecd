using System.Windows;
using Microsoft.Phone.Controls;

namespace Поздравления
{
    public partial class App : Application
    {
        private static MainViewModel viewModel = null;

        /// <summary>
        /// Статическая модель представления, используемая представлениями для привязки; создается при первом обращении.
        /// </summary>
        public static MainViewModel ViewModel
        {
            get
            {
                if (viewModel == null)
                {
                    viewModel = new MainViewModel();
                }
                return viewModel;
            }
        }

        /// <summary>
        /// Корневой кадр приложения, в котором открывается MainPage.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            InitializeComponent();

            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }
    }
}
