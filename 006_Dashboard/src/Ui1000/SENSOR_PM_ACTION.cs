/*
 * Power actions for sensor events, numbered explicitly from 0 to 7, with DO_NOTHING at 0.
 */
namespace Ui1000
{
    public enum SENSOR_PM_ACTION
    {
        DO_NOTHING = 0,
        TURN_OFF_DISPLAY = 1,
        TURN_OFF_DISPLAY_LOCK = 2,
        LAUNCH_SCREEN_SAVER = 3,
        SLEEP = 4,
        HIBERNATE = 5,
        SHUTDOWN = 6,
        TURN_ON_DISPLAY = 7,
    }
}
