// Stand-in for HP's UI library hpUIFramework, which can't be had: the window base class, a plain Window.
using System.Windows;

namespace hpUIFramework
{
    public class StyleWindow : Window
    {
    }
}
