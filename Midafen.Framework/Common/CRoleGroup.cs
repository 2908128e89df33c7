/*
 * Ties a standard role group to an application under its own id. The default constructor fills
 * both references with new empty objects, and the copy constructor builds new ones through their
 * own copy constructors rather than reusing the source's objects.
 */
using System;

namespace Midafen.Framework.Common
{
    public class CRoleGroup
    {
        public Guid Id { get; set; }
        public CStandardRoleGroup StdRoleGroup { get; set; }
        public CApplication Application { get; set; }

        public CRoleGroup()
        {
            Id = new Guid();
            StdRoleGroup = new CStandardRoleGroup();
            Application = new CApplication();
        }

        public CRoleGroup(CRoleGroup roleGroup)
            : this()
        {
            Id = new Guid(roleGroup.Id.ToString());
            StdRoleGroup = new CStandardRoleGroup(roleGroup.StdRoleGroup);
            Application = new CApplication(roleGroup.Application);
        }
    }
}
