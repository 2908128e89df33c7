using System;

namespace Midafen.Framework.Common
{
    /// <summary>
    /// Represents the permission of a user for an application
    /// </summary>
    public class CPermission
    {
        #region Public properties

        /// <summary>
        /// Gets or sets the identifier of the permission
        /// </summary>
        public Guid Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the user of the permission
        /// </summary>
        public CUser User
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the application of the permission
        /// </summary>
        public CApplication Application
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the standard role of the permission
        /// </summary>
        public CStandardRoleGroup StdRole
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the standard group of the permission
        /// </summary>
        public CStandardRoleGroup StdGroup
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether this permission is allowed for development
        /// </summary>
        public bool Developer
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the last logondate (used to determine if the user can work without synchronization)
        /// </summary>
        public DateTime LoginDate
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        public CPermission()
        {
            // new Guid() is the all-zero Guid, not a fresh identifier.
            Id = new Guid();
            User = new CUser();
            Application = new CApplication();
            StdRole = new CStandardRoleGroup();
            StdGroup = new CStandardRoleGroup();
            Developer = false;
            // A new permission counts as having logged in just now.
            LoginDate = DateTime.Now;
        }

        public CPermission(CPermission permission)
            : this()
        {
            // The Id is copied from the source permission through its string form.
            Id = new Guid(permission.Id.ToString());
            User = new CUser(permission.User);
            Application = new CApplication(permission.Application);
            StdRole = new CStandardRoleGroup(permission.StdRole);
            StdGroup = new CStandardRoleGroup(permission.StdGroup);
            // The copy constructor does not take LoginDate from the source; it resets it to now.
            Developer = permission.Developer;
            LoginDate = DateTime.Now;
        }

        #endregion
    }
}
