using System.Windows;

namespace Painter
{
    /// <summary>
    /// App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
