using System.Web;

namespace LORVETRO
{
    /// <summary>
    /// Keeps the signed-in user in the session
    /// </summary>
    public static class SessionManager
    {
        /// <summary>
        /// The session key of the signed-in user
        /// </summary>
        private const string C_S_LOGGEDIN_USER = "LoggedinUser";

        /// <summary>
        /// Gets the signed-in user, or null when nobody has signed in
        /// </summary>
        public static User GetLoggedinUser
        {
            get { return (User)HttpContext.Current.Session[C_S_LOGGEDIN_USER]; }
        }

        /// <summary>
        /// Keeps the user who has signed in
        /// </summary>
        /// <param name="objUser">The signed-in user</param>
        public static void SetLoggedinUser(User objUser)
        {
            HttpContext.Current.Session[C_S_LOGGEDIN_USER] = objUser;
        }
    }
}
