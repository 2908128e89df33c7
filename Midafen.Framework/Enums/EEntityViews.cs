namespace Midafen.Framework.Enums
{
    public enum EEntityViews
    {
        Views,
        /// <summary>
        /// Closed by each VMMessage command once the user picks an answer.
        /// </summary>
        Panels,
        Login,
        Message,
        Files,
        Directories,
        DataBase,
        User,
        Application,
        StandardRole,
        Role,
        StandardGroup,
        Group,
        Permission,
		LogInLog,
        FileExport,
        FileImport,
        Synchronize,
        Settings,
    }
}
