/*
 * Vibrates for 0.3 s or 2 s, but only when the Vibration preference is on, which it is by default.
 */
namespace PirateTreasure.ViewModels
{
    public static class VibrationVM
    {
        public static void VibrateShort()
        {
            if (Preferences.Default.Get("Vibration", true)) // Настройка вибрации
                Vibration.Default.Vibrate(TimeSpan.FromSeconds(0.3));
        }
        public static void VibrateLong()
        {
            if (Preferences.Default.Get("Vibration", true)) // Настройка вибрации
                Vibration.Default.Vibrate(TimeSpan.FromSeconds(2));
        }
    }
}
