namespace GTEMCorrelation
{
    using System.Windows;

    /// <summary>
    /// The application; it opens MainWindow at start-up
    /// </summary>
    public partial class App : Application
    {
    }
}
