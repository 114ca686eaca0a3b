/* Stand-in for DS4Lib, the DualShock 4 light bar and rumble library: no controller is here, so it
 * reports DS4LIB_CONTROLLERS controllers (1 when unset) and keeps what it was last sent. */
#include <stdlib.h>

static int selected = -1;
static float color[3];
static float vibration[2];

void DS4_Initialize(void) {}

int DS4_NumControllers(void)
{
    const char *count = getenv("DS4LIB_CONTROLLERS");
    return count ? atoi(count) : 1;
}

int DS4_GetController(void) { return selected; }

void DS4_SetController(int index) { selected = index; }

void DS4_SetColor(float red, float green, float blue)
{
    color[0] = red;
    color[1] = green;
    color[2] = blue;
}

void DS4_SetVibration(float left, float right)
{
    vibration[0] = left;
    vibration[1] = right;
}

void DS4_Zero(void)
{
    DS4_SetColor(0, 0, 0);
    DS4_SetVibration(0, 0);
}

/* For tests: the last colour (red, green, blue) and vibration (left, right) sent. */
void DS4_GetLastSent(float *out)
{
    out[0] = color[0];
    out[1] = color[1];
    out[2] = color[2];
    out[3] = vibration[0];
    out[4] = vibration[1];
}
