/*
 * Declares Windows scroll, wheel and button-click message codes as enum values, plus a delegate
 * that takes a Windows Forms Message.
 */
namespace Elvitra.WinControls
{
    public enum ApiVariableEnum
    {
        WM_HSCROLL = 0x0114,
        WM_VSCROLL = 0x0115,
        WM_MOUSEWHEEL = 0x020A,
        
        EM_SCROLL = 0x00B5,
        
        BM_CLICK =  0x00F5
    }

    public delegate void SendMessage(System.Windows.Forms.Message poMsg);
}
