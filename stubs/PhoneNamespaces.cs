/*
 * Stand-in for the Silverlight for Windows Phone namespaces that the app's data files name in
 * their using lines. Those files use no type from them, so the namespaces are declared empty: the
 * phone runtime, its controls and XAML are not rebuilt here.
 */
namespace System.Windows.Controls { }
namespace System.Windows.Ink { }
namespace System.Windows.Media.Animation { }
namespace Microsoft.Phone.Controls { }
