/*
 * Keeps one lazily created ComfortalkGateway instance for the whole process and a static table of
 * camera functions whose capability flags all start as null.
 */
using System;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface;
using MvvmCommon;
using Dashboard.UiItem.Ui0066.Model;

namespace Dashboard.UiItem.Ui0065.Model
{
    class ComfortalkGatewayWrapper
    {
        private static Lazy<ComfortalkGateway> _instance = new Lazy<ComfortalkGateway>(() => (ComfortalkGateway)ComfortalkGateway.GetInstance());
        public static ComfortalkGateway GetInstance()
        {
            return _instance.Value;
        }

        /// <summary>
        /// The setter is private, but the dictionary is shared and mutable, so any caller can
        /// overwrite these bool? entries through the indexer.
        /// </summary>
        public static System.Collections.Generic.Dictionary<Function, bool?> Capability { get; private set; } = new System.Collections.Generic.Dictionary<Function, bool?>
        {
            { Function.InternalCameraBlur, null },
            { Function.InternalCameraBrightnessCorrection, null },
            { Function.InternalCameraFaceFraming, null }
        };
    }
}
