// Stand-in for the SMARTDesktopServices sign-in service. Signing in signs in the local user name
// for the rest of this run; both calls answer through the handler they are given.
using System;
using SMARTDesktopServices.Login.Events;

namespace SMARTDesktopServices.Login
{
    public class LoginServices
    {
        private static string _signedInUser;

        public LoginServices(ITranslationProvider translationProvider)
        {
        }

        public void SetDialogOwner(IntPtr hwnd)
        {
        }

        public void GetCurrentUserAsynchronous(bool forceRefresh, object context, EventHandler<UserDetailsChangedEventArgs> handler)
        {
            handler(context, new UserDetailsChangedEventArgs(_signedInUser));
        }

        public void SignInAsynchronous(object context, EventHandler<UserDetailsChangedEventArgs> handler, string reason)
        {
            _signedInUser = Environment.UserName;
            handler(context, new UserDetailsChangedEventArgs(_signedInUser));
        }
    }
}

namespace SMARTDesktopServices.Login.Events
{
    public class RequestError
    {
    }

    public class UserDetailsChangedEventArgs : EventArgs
    {
        public UserDetailsChangedEventArgs(string userDetails)
        {
            UserDetails = userDetails;
        }

        /// <summary>
        /// The signed-in user's name; null when nobody is signed in.
        /// </summary>
        public string UserDetails { get; }

        public RequestError AccessTokenError { get; }
    }
}
