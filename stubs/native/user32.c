/*
 * Stand-in for the Windows user32.dll: only SendMessage, which the plug-in uses to hand the
 * shell's image list to the folder tree. There are no Windows messages here, so it does nothing.
 */
#include <stdint.h>

int SendMessage(void *hWnd, unsigned int msg, unsigned int wParam, intptr_t lParam)
{
    (void)hWnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}
