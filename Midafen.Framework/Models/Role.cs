/*
 * Role maps one row of the EfaModel Role entity, which pairs an application with a standard role
 * under its own Guid key. The scalar setters report every change to Entity Framework's change
 * tracking before and after writing. The two navigation properties reach the related Application
 * and StandardRole through the relationship manager. CreateRole sets all three scalars through
 * those setters.
 */
namespace Midafen.Framework.Models {
    using System;
    using System.Data.Objects.DataClasses;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;


    /// <summary>
    /// IsReference = true keeps object identity during data contract serialization. StandardRole
    /// lists its Roles, so without it the two sides would repeat each other.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityTypeAttribute(NamespaceName="EfaModel", Name="Role")]
    public class Role : EntityObject {
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public global::System.Guid Id {
            get {
                return this._Id;
            }
            set {
                // The key setter skips the change reports when the new Guid equals the stored one.
                // StdRoleId and AppId have no such check.
                if ((this._Id != value)) {
                    this.ReportPropertyChanging("Id");
                    this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Guid _Id;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Guid StdRoleId {
            get {
                return this._StdRoleId;
            }
            set {
                // StdRoleId is a plain Guid column; assigning it does not load or change the
                // StandardRole navigation property below.
                this.ReportPropertyChanging("StdRoleId");
                this._StdRoleId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("StdRoleId");
            }
        }
        private global::System.Guid _StdRoleId;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Guid AppId {
            get {
                return this._AppId;
            }
            set {
                this.ReportPropertyChanging("AppId");
                this._AppId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("AppId");
            }
        }
        private global::System.Guid _AppId;
        #region Navigation Properties
        /// <summary>
        /// The association and role names in this attribute must match the strings passed to
        /// GetRelatedReference in the accessors.
        /// </summary>
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Roles_Applications", "Applications")]
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        public Application Application {
            get {
                // The getter returns null when the Application at the far end is neither loaded
                // nor attached.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Application>("EfaModel.FK_Roles_Applications", "Applications").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Application>("EfaModel.FK_Roles_Applications", "Applications").Value = value;
            }
        }
        [System.ComponentModel.BrowsableAttribute(false)]
        [DataMember()]
        public EntityReference<Application> ApplicationReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Application>("EfaModel.FK_Roles_Applications", "Applications");
            }
            set {
                // A null assignment is dropped without error, so the existing reference object
                // stays; only a non-null reference reaches InitializeRelatedReference.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Application>("EfaModel.FK_Roles_Applications", "Applications", value);
                }
            }
        }
        /// <summary>
        /// StandardRole is reached through FK_Roles_StandardRoles, the association whose other end
        /// is StandardRole.Roles.
        /// </summary>
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Roles_StandardRoles", "StandardRoles")]
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        public StandardRole StandardRole {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardRole>("EfaModel.FK_Roles_StandardRoles", "StandardRoles").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardRole>("EfaModel.FK_Roles_StandardRoles", "StandardRoles").Value = value;
            }
        }
        [System.ComponentModel.BrowsableAttribute(false)]
        [DataMember()]
        public EntityReference<StandardRole> StandardRoleReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardRole>("EfaModel.FK_Roles_StandardRoles", "StandardRoles");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<StandardRole>("EfaModel.FK_Roles_StandardRoles", "StandardRoles", value);
                }
            }
        }
        #endregion

        #region Factory Method
        /// <summary>
        /// Create a new Role object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="stdRoleId">Initial value of the StdRoleId property.</param>
        /// <param name="appId">Initial value of the AppId property.</param>
        public static Role CreateRole(global::System.Guid id, global::System.Guid stdRoleId, global::System.Guid appId) {
            // The key is assigned first, and then both foreign-key Guids, each through its setter.
            // Because all inputs are Guids, the method cannot fail on null.
            Role role = new Role();
            role.Id = id;
            role.StdRoleId = stdRoleId;
            role.AppId = appId;
            return role;
        }
        #endregion
    }
}
