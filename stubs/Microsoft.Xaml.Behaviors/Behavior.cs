// Stand-in for Microsoft.Xaml.Behaviors.Behavior (Microsoft.Xaml.Behaviors.Wpf): named only so the
// library's version can be shown.
namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior { }
}
