using EntityDocumentation.Properties;
using System.Windows;

namespace EntityDocumentation
{
    public partial class App : Application
    {
    }
}
