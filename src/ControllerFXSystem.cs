/*
 * Drives controller colour and vibration, and optionally keyboard key colours, from a background
 * thread that reapplies the latest requested values every 100 ms. The static setters only write
 * into the shared ControllerFXThreadData object, and the worker reads those fields on each pass,
 * so a change can take up to that delay to show. Start must run first: it sets instance,
 * initializes the controller library, restores saved settings and launches the thread.
 * OnApplicationQuit tells the worker to stop.
 */
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

public class ControllerFXSystem : MonoBehaviour
{
    [DllImport("DS4Lib")]
    private static extern void DS4_Initialize();

    [DllImport("DS4Lib")]
    private static extern int DS4_NumControllers();

    [DllImport("DS4Lib")]
    private static extern int DS4_GetController();

    [DllImport("DS4Lib")]
    private static extern void DS4_SetController(int index);

    [DllImport("DS4Lib")]
    private static extern void DS4_SetColor(float red, float green, float blue);

    [DllImport("DS4Lib")]
    private static extern void DS4_SetVibration(float left, float right);

    [DllImport("DS4Lib")]
    private static extern void DS4_Zero();

    /// <summary>
    /// Shared between threads: the main thread writes the colour, motor levels and stop flag, and
    /// the worker only reads them.
    /// </summary>
    class ControllerFXThreadData
    {
        public bool shouldTerminate;
        public float red;
        public float green;
        public float blue;
        public float left;
        public float right;
    }

    ControllerFXThreadData cfxtd;

    private static ControllerFXSystem instance;

    public bool enableWooting;
    /// <summary>
    /// Multiplier applied to every vibration request; the saved default of 0 turns vibration off.
    /// </summary>
    public float vibrationPower;

    [DllImport("wooting-rgb-sdk64")]
    private static extern byte wooting_rgb_kbd_connected();

    [DllImport("wooting-rgb-sdk64")]
    private static extern byte wooting_rgb_cols();

    [DllImport("wooting-rgb-sdk64")]
    private static extern byte wooting_rgb_rows();

    [DllImport("wooting-rgb-sdk64")]
    private static extern byte wooting_rgb_reset();

    [DllImport("wooting-rgb-sdk64")]
    private static extern byte wooting_rgb_array_set_single(byte row, byte column, byte red, byte green, byte blue);

    [DllImport("wooting-rgb-sdk64")]
    private static extern byte wooting_rgb_array_update_keyboard();

    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        DS4_Initialize();
        // -1 is the default when no index was saved and counts as valid. A saved index outside -1
        // to NumControllers-1, for example 2 with one controller connected, falls back to -1.
        int controller = PlayerPrefs.GetInt("DS4ControllerIndex", -1);
        if (controller < -1 || controller >= DS4_NumControllers())
        {
            controller = -1;
        }
        DS4_SetController(controller);

        vibrationPower = PlayerPrefs.GetFloat("VibrationPower", 0.0f);
        enableWooting = PlayerPrefs.GetInt("EnableWooting", 0) == 1;

        // The worker receives the same object that cfxtd holds, so the static setters write into
        // the fields the worker reads.
        Thread cfxt = new Thread(ControllerFXThread);
        cfxtd = new ControllerFXThreadData();
        cfxt.Start(cfxtd);
    }

    private void OnApplicationQuit()
    {
        DS4_Zero();

        // The worker leaves its loop after the current pass, which can take up to 100 ms, then
        // zeroes the controller again and resets the keyboard lights.
        cfxtd.shouldTerminate = true;
    }

    void ControllerFXThread(object data)
    {
        ControllerFXThreadData cfxtd = (ControllerFXThreadData)data;

        while (cfxtd.shouldTerminate == false)
        {
            if (enableWooting)
            {
                // Grid size is read again on every pass, and every key gets the same colour.
                int rows = wooting_rgb_rows();
                int cols = wooting_rgb_cols();
                for (int row = 0; row < rows; row++)
                {
                    for (int col = 0; col < cols; col++)
                    {
                        // Colour channels in 0..1 are scaled to bytes, so 0.5 becomes (byte)127.5
                        // = 127.
                        wooting_rgb_array_set_single(
                            (byte)row,
                            (byte)col,
                            (byte)(255 * cfxtd.red),
                            (byte)(255 * cfxtd.green),
                            (byte)(255 * cfxtd.blue)
                        );
                    }
                }
                wooting_rgb_array_update_keyboard();
            }
            DS4_SetColor(cfxtd.red, cfxtd.green, cfxtd.blue);
            DS4_SetVibration(cfxtd.left, cfxtd.right);
            Thread.Sleep(100);
        }

        DS4_Zero();
        wooting_rgb_reset();
    }

    public static void SetControllerColor(Color color)
    {
        instance.cfxtd.red = color.r;
        instance.cfxtd.green = color.g;
        instance.cfxtd.blue = color.b;
    }

    public static void SetControllerVibration(float left, float right)
    {
        // With vibrationPower 0.5, a request of (1, 0.4) stores 0.5 and 0.2.
        instance.cfxtd.left = left * instance.vibrationPower;
        instance.cfxtd.right = right * instance.vibrationPower;
    }

    public static int NumControllers()
    {
        return DS4_NumControllers();
    }

    public static int GetController()
    {
        return DS4_GetController();
    }

    public static void SetController(int controllerIndex)
    {
        DS4_SetController(controllerIndex);

        // The index is saved right away, so Start restores it on the next launch if it is still in
        // range.
        PlayerPrefs.SetInt("DS4ControllerIndex", controllerIndex);
        PlayerPrefs.Save();
    }

    public void SaveControllerFXSettings()
    {
        PlayerPrefs.SetInt("DS4ControllerIndex", DS4_GetController());
        PlayerPrefs.SetFloat("VibrationPower", instance.vibrationPower);
        PlayerPrefs.SetInt("EnableWooting", enableWooting ? 1 : 0);
        PlayerPrefs.Save();
    }
}
