/*
 * Carries a signed-in user's id, login name, display name, super-user flag and language. Strings
 * start empty rather than null and Id starts as Guid.Empty, and the copy constructor gives the new
 * user its own copy of each of the five fields.
 */
using System;

namespace Midafen.Framework.Common
{
    public class CUser
    {
        public Guid Id { get; set; }
        public string LoginName { get; set; }
        public string Name { get; set; }
        public bool SuperUser { get; set; }
        public string Language { get; set; }

        public CUser()
        {
            Id = new Guid();
            LoginName = string.Empty;
            Name = string.Empty;
            SuperUser = false;
            Language = string.Empty;
        }

        public CUser(CUser user)
            : this()
        {
            Id = new Guid(user.Id.ToString());
            LoginName = string.Copy(user.LoginName);
            Name = string.Copy(user.Name);
            SuperUser = user.SuperUser;
            Language = String.Copy(user.Language);
        }
    }
}
