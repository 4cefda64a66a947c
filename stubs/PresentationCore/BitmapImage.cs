// Stands in for WPF's PresentationCore, which Mono does not have, so that MachineInfo loads
// under Mono. It holds only the type that MachineInfo names; it draws and decodes nothing.
namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
    }
}
