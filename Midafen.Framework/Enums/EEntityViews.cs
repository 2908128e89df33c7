/*
 * Keys naming the application's views; VMMessage registers and shows its dialog view under
 * Message.
 */
namespace Midafen.Framework.Enums
{
    public enum EEntityViews
    {
        Views,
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
