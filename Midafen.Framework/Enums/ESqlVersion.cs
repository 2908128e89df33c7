namespace Midafen.Framework.Enums
{
    /// <summary>
    /// The database engine a <see cref="MidafenSqlConnection"/> is built for.
    /// </summary>
    public enum ESqlVersion
    {
        /// <summary>
        /// A local SQL Server Compact 3.5 database file.
        /// </summary>
        Ce35,
        /// <summary>
        /// A SQL Server 2008 database on the server.
        /// </summary>
        Server2008,
    }
}
