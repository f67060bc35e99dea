using HP.Mobile.Shared;

namespace DalroVio
{
    /// <summary>
    /// What the whole program shares: its log
    /// </summary>
    public static class Global
    {
        public static readonly Logger log = new Logger();
    }
}
