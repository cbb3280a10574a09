// Stand-in for the SMARTInkSBSDKConnector_net48 library, the connector to the interactive board's
// device SDK. No board is attached here: connecting and consuming board contact do nothing.
using System;
using System.Windows;

namespace SMARTInkSBSDKConnector
{
    public enum SBSDKWindowContactProperties
    {
        MouseNever
    }

    public class SBSDKConnector
    {
        public void Init(IntPtr hwnd, bool registerWindow, bool sendMouseEvents)
        {
        }
    }
}

namespace SMARTInkSBSDKConnector.BoardAwareControls
{
    public class BoardAwareConsumer
    {
        public BoardAwareConsumer(Window window, SBSDKConnector connector, SBSDKWindowContactProperties contactProperties)
        {
        }
    }
}
