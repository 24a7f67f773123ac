// Stand-in for the MetroFramework library (MetroFramework.Controls), which NuGet does not serve
// here. Only the controls TemplateControl uses; the Windows Forms base classes do the work.
using System.Windows.Forms;

namespace MetroFramework.Controls
{
    public class MetroUserControl : UserControl
    {
    }

    public class MetroLabel : Label
    {
    }

    public class MetroPanel : Panel
    {
    }
}
