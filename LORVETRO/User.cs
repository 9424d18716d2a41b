namespace LORVETRO
{
    /// <summary>
    /// The signed-in user
    /// </summary>
    public class User
    {
        /// <summary>
        /// The user's code, which keys the user's orders
        /// </summary>
        public string UserCode { get; set; }

        /// <summary>
        /// The version of the manager the user trades through
        /// </summary>
        public string ManagerVersion { get; set; }

        /// <summary>
        /// "1" when the admin squares off this user's positions
        /// </summary>
        public string AdminSquareOffAllowed { get; set; }

        /// <summary>
        /// The user's database connections
        /// </summary>
        public UserInfo UserInfo { get; set; }
    }

    /// <summary>
    /// The databases the user's data is read from
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Connection string of the profile database
        /// </summary>
        public string OCProfileDBConString { get; set; }

        /// <summary>
        /// Connection string of the transaction database
        /// </summary>
        public string OCTransactionDBConString { get; set; }
    }
}
