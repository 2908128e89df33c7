/*
 * Holds a role group's Guid id and name, which default to Guid.Empty and an empty string, and can
 * be built as a copy of another instance.
 */
namespace Midafen.Framework.Common
{
    public class CStandardRoleGroup
    {
        #region Properties

        public System.Guid Id { get; set; }

        public System.String Name { get; set; }

        #endregion

        #region Constructors/Destructor

        public CStandardRoleGroup()
        {
            this.Id = default(System.Guid);
            this.Name = System.String.Empty;
        }

        public CStandardRoleGroup(CStandardRoleGroup standardRoleGroup)
            : this()
        {
            this.Id = new System.Guid(standardRoleGroup.Id.ToString());
            // String.Copy throws ArgumentNullException if the source Name is null, so a copied
            // instance always has a non-null Name.
            this.Name = System.String.Copy(standardRoleGroup.Name);
        }

        #endregion
    }
}
