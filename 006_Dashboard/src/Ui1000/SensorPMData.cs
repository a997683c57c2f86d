using System;

namespace Ui1000
{
    /*
    * @brief Component Action on timeout data.
    */
    public class SensorPMData
    {
        /*
        * @brief UI name.
        */
        public string name;

        /*
        * @brief Action on timeout.
        */
        public SENSOR_PM_ACTION action;

        /*
        * @brief Default value to display on combo box.
        */
        public override string ToString()
        {
            return name;
        }
    }
}
