using System.Windows;

namespace BrabeTra {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : Application {
    }
}
