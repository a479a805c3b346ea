using System.Windows;

namespace Watson
{
    public partial class App : Application
    {
    }
}
