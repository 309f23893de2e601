/*
 * Holds one user's name, password and id as plain mutable strings. Session creates one and derives
 * its Key from Password and its Sig from UserId.
 */
namespace Galvonix.DesktopTodo.Model
{
    public class Account
    {
        private string _userName;
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        private string _password;
        /// <summary>
        /// Stored as given. Session.Key hashes it on first read and keeps that result until Token
        /// is next set.
        /// </summary>
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        private string _userId;
        public string UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                _userId = value;
            }
        }
    }
}
