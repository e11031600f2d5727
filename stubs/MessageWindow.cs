// Stand-in for Microsoft.WindowsCE.Forms.MessageWindow, a Compact Framework class that is not
// there on the desktop. myMessageWindow (Form1.cs) only derives from it.
namespace Microsoft.WindowsCE.Forms
{
    public class MessageWindow
    {
    }
}
