using System.Windows;
using System.Windows.Controls;


namespace Melmeno.Views
{
    public partial class VMain 
    {
    }

}
