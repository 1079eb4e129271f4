/*
 * Reads the device model settings from the reply's "device_model_info" array into a dictionary
 * keyed by each entry's position. The request carries only the standard parameters. The result is
 * published in m_deviceModelInfo only after the whole array has converted. The static parser is
 * public and needs nothing but the reply dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[JsonSerializable]
public class DeviceModelInfo
{
    public int barcode_input_type;
    public DeviceModelInfo() { }
}

namespace Network
{
    public class MessageGetDeviceModelInfo : Message
    {
        /// <summary>
        /// Null until the first successful reply. A failed parse leaves the previous value in
        /// place.
        /// </summary>
        public Dictionary<long, DeviceModelInfo> m_deviceModelInfo { get; private set; }

        public MessageGetDeviceModelInfo(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetDeviceModelInfo, callback, callbackErrorDialog)
        {
        }

        #region implement
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = this.GetUrlWithStandardParam(this.Command);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            Dictionary<long, DeviceModelInfo> deviceModeInfo;
            if (!GetDeviceModelInfo(data, out deviceModeInfo))
            {
                return false;
            }

            this.m_deviceModelInfo = deviceModeInfo;

            return true;
        }
        #endregion

        #region static
        /// <summary>
        /// Any entry that is not an object, or that does not convert, fails the whole parse and
        /// leaves deviceModelInfo null.
        /// </summary>
        public static bool GetDeviceModelInfo(IDictionary data, out Dictionary<long, DeviceModelInfo> deviceModelInfo)
        {
            deviceModelInfo = null;

            List<object> deviceModeInfo;
            if (!GetData(data, "device_model_info", out deviceModeInfo))
            {
                return false;
            }

            // Despite its name this is only a running index. For an array of three entries the
            // keys are 0, 1 and 2, in array order, and nothing is taken from barcode_input_type.
            long max_barcode_input_type = 0;

            Dictionary<long, DeviceModelInfo> Dictionary = new Dictionary<long, DeviceModelInfo>();

            // A null array is treated as an empty list, like the other parsers.
            foreach (object item in deviceModeInfo ?? new List<object>())
            {
                IDictionary deviceModelInfoSource = item as IDictionary;
                if (deviceModelInfoSource == null)
                {
                    return false;
                }

                DeviceModelInfo setDeviceModelInfo;
                if (!JsonHelper.FromJson<DeviceModelInfo>(deviceModelInfoSource, out setDeviceModelInfo))
                {
                    return false;
                }

                Dictionary.Add(max_barcode_input_type, setDeviceModelInfo);
                max_barcode_input_type++;
            }

            deviceModelInfo = Dictionary;

            return true;
        }
        #endregion
    }
}
