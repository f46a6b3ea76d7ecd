/*
 * A drop-down control that shows the current item's text in a text block and swaps it for a list
 * while expanded. Clicking the text expands the list and plays an expand animation. Collapsing
 * plays a second animation, and the list is hidden only when that animation completes. The strings
 * "On" and "Off" in the Tag of the control and of the list are switched by clicks, manipulations
 * and collapse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Поздравления {
    public partial class ComboBox : UserControl {
        bool isExpanded;
        object selectedItem;

        public ComboBox( ) {
            InitializeComponent( );

            DropDownList.DataContext = DataContext;
            DropDownList.SelectedIndex = 0;
            Tag = "Off";
            DropDownList.Tag = "Off";
        }

        public bool IsExpanded {
            get {
                return isExpanded;
            }
            set {
                // The text block and the list always get opposite visibility, so only one of them
                // shows at a time.
                SelectedValueTextBlock.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                DropDownList.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                isExpanded = value;
            }
        }

        public IEnumerable ItemsSource {
            get {
                return DropDownList.ItemsSource;
            }
            set {
                DropDownList.ItemsSource = value;

                // A new source resets the shown item to its first element. A null or empty source
                // gives null, which shows as an empty string.
                SelectedItem = value == null ? null : value.Cast<object>( ).FirstOrDefault( );
            }
        }

        public object SelectedItem {
            get {
                return selectedItem;
            }
            set {
                selectedItem = value;
                SelectedValueTextBlock.Text = Convert.ToString( value );
            }
        }

        private void OnLoaded( object sender, RoutedEventArgs e ) {
            IsExpanded = false;
        }

        private void ExpandList( ) {
            IsExpanded = true;
            ExpandListStoryboard.Begin( );
        }

        public void CollapseList( ) {
            this.Tag = "Off";
            DropDownList.Tag = "Off";
            // IsExpanded stays true here so the list stays visible while the animation runs.
            CollapseListStoryboard.Begin( );
        }

        private void SelectedValueTextMouseLeftButtonDown( object sender, MouseButtonEventArgs e ) {
            ExpandList( );
            this.Tag = "On";
        }

        private void CollapseListStoryboard_Completed( object sender, EventArgs e ) {
            IsExpanded = false;
        }

        /// <summary>
        /// The control's Tag is "Off" while a manipulation on the list is in progress and goes back
        /// to "On" when it completes.
        /// </summary>
        private void DropDownList_ManipulationStarted( object sender, ManipulationStartedEventArgs e ) {
            this.Tag = "Off";
        }

        private void DropDownList_ManipulationCompleted( object sender, ManipulationCompletedEventArgs e ) {
            this.Tag = "On";
        }
    }
}
