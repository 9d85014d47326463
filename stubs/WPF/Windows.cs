// Stand-in for WPF's System.Windows types that the server names in signatures; no member of them is called.
namespace System.Windows
{
    public class FrameworkElement
    {
    }

    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }

    public enum MessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4
    }

    /// <summary>
    /// Only one name per value here, while WPF also defines the aliases Hand, Stop, Exclamation and
    /// Asterisk.
    /// </summary>
    public enum MessageBoxImage
    {
        None = 0,
        Error = 16,
        Question = 32,
        Warning = 48,
        Information = 64
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }
}

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }

    public sealed class SolidColorBrush
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : System.Windows.Media.ImageSource
    {
    }
}

namespace System.Windows.Media.Media3D
{
    internal static class NamespaceMarker { }
}
