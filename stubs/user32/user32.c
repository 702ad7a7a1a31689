/* Stand-in for the Windows user32 library: logs the window calls ScreensizeManager makes. */
#include <stdint.h>
#include <stdio.h>

#define WINDOW_HANDLE ((void *) 0x1)

void *FindWindow(const char *className, const char *windowName)
{
    printf("user32: FindWindow(%s, \"%s\") -> %p\n", className ? className : "null",
           windowName ? windowName : "", WINDOW_HANDLE);
    fflush(stdout);
    return WINDOW_HANDLE;
}

int SetWindowPos(void *window, int insertAfter, int x, int y, int width, int height, int flags)
{
    printf("user32: SetWindowPos(%p, %d, x %d, y %d, %d x %d, flags %d) -> true\n", window, insertAfter, x, y,
           width, height, flags);
    fflush(stdout);
    return 1;
}

int SetWindowText(void *window, const uint16_t *text)
{
    printf("user32: SetWindowText(%p, \"", window);
    for (; text && *text; text++)
    {
        putchar(*text < 128 ? (char) *text : '?');
    }
    printf("\") -> true\n");
    fflush(stdout);
    return 1;
}
