// Stands in for the host product's message box, which the tool only aliases.
namespace Exact.Utilities
{
    public class MessageBox
    {
    }
}
