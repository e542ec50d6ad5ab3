using System;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Raises DeviceOrientationChanged in the first Update after the screen's width and height
    /// change, as they do when the device turns.
    /// </summary>
    public class DeviceOrientationEventManager : Singleton<DeviceOrientationEventManager>
    {
        public event Action DeviceOrientationChanged = delegate { };

        private int _screenWidth;
        private int _screenHeight;

        private void Awake()
        {
            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
        }

        private void Update()
        {
            if(Screen.width != _screenWidth || Screen.height != _screenHeight)
            {
                _screenWidth = Screen.width;
                _screenHeight = Screen.height;
                DeviceOrientationChanged();
            }
        }
    }
}
