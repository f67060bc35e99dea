using System.Windows;

namespace DalroVio
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Splash screen shown at start-up, closed by MainWindow once it loads
        /// </summary>
        public SplashScreen AppSplashScreen { get; private set; }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            AppSplashScreen = new SplashScreen("SplashScreen.png");
            AppSplashScreen.Show(false);
        }
    }
}
