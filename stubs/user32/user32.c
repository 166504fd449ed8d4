/*
 * Stand-in for Windows' user32.dll under Mono: only the two functions that
 * adScrollRichTextBox (src/Elvitra/WinControls) calls through DllImport. The build
 * makes libuser32.so from this file and puts it beside the built program, where
 * Mono loads it for "user32.dll". There is no Windows scroll position to read and
 * no Windows message queue to post to, so both answer 0 and do nothing else.
 */

int GetScrollPos(void *hWnd, int nBar)
{
    return 0;
}

int PostMessageA(void *hwnd, int wMsg, int wParam, int lParam)
{
    return 0;
}
