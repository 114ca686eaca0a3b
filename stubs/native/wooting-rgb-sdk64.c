/* Stand-in for wooting-rgb-sdk64, the per-key keyboard lighting library: no keyboard is here, so it
 * reports a connected keyboard of a fixed grid and keeps the colours set until the next update. */
#include <string.h>

#define ROWS 6
#define COLS 21

static unsigned char pending[ROWS][COLS][3];
static unsigned char shown[ROWS][COLS][3];

unsigned char wooting_rgb_kbd_connected(void) { return 1; }

unsigned char wooting_rgb_rows(void) { return ROWS; }

unsigned char wooting_rgb_cols(void) { return COLS; }

unsigned char wooting_rgb_reset(void)
{
    memset(pending, 0, sizeof pending);
    memset(shown, 0, sizeof shown);
    return 1;
}

unsigned char wooting_rgb_array_set_single(unsigned char row, unsigned char column, unsigned char red, unsigned char green, unsigned char blue)
{
    if (row >= ROWS || column >= COLS)
        return 0;
    pending[row][column][0] = red;
    pending[row][column][1] = green;
    pending[row][column][2] = blue;
    return 1;
}

unsigned char wooting_rgb_array_update_keyboard(void)
{
    memcpy(shown, pending, sizeof shown);
    return 1;
}

/* For tests: the colour that the last update showed on one key. */
void wooting_rgb_get_shown(unsigned char row, unsigned char column, unsigned char *rgb)
{
    memcpy(rgb, shown[row % ROWS][column % COLS], 3);
}
