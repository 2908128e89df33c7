/*
 * Permission maps one row of the EfaModel Permission entity for Entity Framework's object-context
 * change tracking. Each row ties a user, an application, a standard role and a standard group
 * together, with a developer flag and a login date. Each scalar setter reports the change before
 * and after writing its backing field, so a context that tracks the object sees the new value. The
 * navigation properties keep no fields of their own; they read and write through the relationship
 * manager by association name, so they show only what has been loaded or attached.
 * CreatePermission fills every scalar through those same setters.
 */
namespace Midafen.Framework.Models {
    using System;
    using System.Data.Objects.DataClasses;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Runtime.Serialization;


    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so a Permission,
    /// its User and that user's Permissions collection can form a cycle without being written out
    /// again and again.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityTypeAttribute(NamespaceName="EfaModel", Name="Permission")]
    public class Permission : EntityObject {
        /// <summary>
        /// Id is the one property in this class marked as the entity key; every other scalar is an
        /// ordinary non-nullable column.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public global::System.Guid Id {
            get {
                return this._Id;
            }
            set {
                // The equality check skips both change reports when the same key is assigned
                // again. For example, passing Guid.Empty to the factory on a fresh object, whose
                // field already holds Guid.Empty, reports nothing.
                if ((this._Id != value)) {
                    this.ReportPropertyChanging("Id");
                    // For a Guid, SetValidValue returns the value unchanged, so this call only
                    // keeps the setter in the same shape as the string setters elsewhere.
                    this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Guid _Id;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Guid UserId {
            get {
                return this._UserId;
            }
            set {
                // Unlike Id, this setter has no equality check, so assigning the value it already
                // holds still sends both change reports.
                this.ReportPropertyChanging("UserId");
                this._UserId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("UserId");
            }
        }
        private global::System.Guid _UserId;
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
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Guid StdRoleId {
            get {
                return this._StdRoleId;
            }
            set {
                this.ReportPropertyChanging("StdRoleId");
                this._StdRoleId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("StdRoleId");
            }
        }
        private global::System.Guid _StdRoleId;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Guid StdGroupId {
            get {
                return this._StdGroupId;
            }
            set {
                this.ReportPropertyChanging("StdGroupId");
                this._StdGroupId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("StdGroupId");
            }
        }
        private global::System.Guid _StdGroupId;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Boolean Developer {
            get {
                return this._Developer;
            }
            set {
                this.ReportPropertyChanging("Developer");
                this._Developer = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Developer");
            }
        }
        private global::System.Boolean _Developer;
        /// <summary>
        /// LoginDate is a non-nullable DateTime, so a new object carries DateTime.MinValue here
        /// until the factory or a caller sets it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.DateTime LoginDate {
            get {
                return this._LoginDate;
            }
            set {
                this.ReportPropertyChanging("LoginDate");
                this._LoginDate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LoginDate");
            }
        }
        private global::System.DateTime _LoginDate;
        #region Navigation Properties
        /// <summary>
        /// Each navigation property names its association and the role of the far end. These
        /// strings must match the ones passed to GetRelatedReference below, or the relationship
        /// manager cannot find that end.
        /// </summary>
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Permissions_Applications", "Applications")]
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        public Application Application {
            get {
                // Value is null while no related Application has been loaded or attached, even
                // though the AppId column always holds a Guid.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Application>("EfaModel.FK_Permissions_Applications", "Applications").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Application>("EfaModel.FK_Permissions_Applications", "Applications").Value = value;
            }
        }
        /// <summary>
        /// This EntityReference form exposes the link itself, such as its key and explicit loading,
        /// rather than the related object. Browsable(false) keeps it out of designer property
        /// grids.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMember()]
        public EntityReference<Application> ApplicationReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Application>("EfaModel.FK_Permissions_Applications", "Applications");
            }
            set {
                // Assigning null is silently ignored and leaves the current reference in place.
                // Only a non-null reference is passed to InitializeRelatedReference.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Application>("EfaModel.FK_Permissions_Applications", "Applications", value);
                }
            }
        }
        /// <summary>
        /// This follows the same pattern as Application, over the FK_Permissions_StandardGroups
        /// association. It sits beside the StdGroupId column, which is read and written on its own.
        /// </summary>
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Permissions_StandardGroups", "StandardGroups")]
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        public StandardGroup StandardGroup {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardGroup>("EfaModel.FK_Permissions_StandardGroups", "StandardGroups").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardGroup>("EfaModel.FK_Permissions_StandardGroups", "StandardGroups").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMember()]
        public EntityReference<StandardGroup> StandardGroupReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardGroup>("EfaModel.FK_Permissions_StandardGroups", "StandardGroups");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<StandardGroup>("EfaModel.FK_Permissions_StandardGroups", "StandardGroups", value);
                }
            }
        }
        /// <summary>
        /// This follows the same pattern for FK_Permissions_StandardRoles, alongside the StdRoleId
        /// column.
        /// </summary>
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Permissions_StandardRoles", "StandardRoles")]
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        public StandardRole StandardRole {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardRole>("EfaModel.FK_Permissions_StandardRoles", "StandardRoles").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardRole>("EfaModel.FK_Permissions_StandardRoles", "StandardRoles").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMember()]
        public EntityReference<StandardRole> StandardRoleReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardRole>("EfaModel.FK_Permissions_StandardRoles", "StandardRoles");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<StandardRole>("EfaModel.FK_Permissions_StandardRoles", "StandardRoles", value);
                }
            }
        }
        /// <summary>
        /// This follows the same pattern for FK_Permissions_Users. The User side of this
        /// association exposes the matching Permissions collection.
        /// </summary>
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Permissions_Users", "Users")]
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        public User User {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("EfaModel.FK_Permissions_Users", "Users").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("EfaModel.FK_Permissions_Users", "Users").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMember()]
        public EntityReference<User> UserReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("EfaModel.FK_Permissions_Users", "Users");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<User>("EfaModel.FK_Permissions_Users", "Users", value);
                }
            }
        }
        #endregion

        #region Factory Method
        /// <summary>
        /// Create a new Permission object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="userId">Initial value of the UserId property.</param>
        /// <param name="appId">Initial value of the AppId property.</param>
        /// <param name="stdRoleId">Initial value of the StdRoleId property.</param>
        /// <param name="stdGroupId">Initial value of the StdGroupId property.</param>
        /// <param name="developer">Initial value of the Developer property.</param>
        /// <param name="loginDate">Initial value of the LoginDate property.</param>
        public static Permission CreatePermission(global::System.Guid id, global::System.Guid userId, global::System.Guid appId, global::System.Guid stdRoleId, global::System.Guid stdGroupId, global::System.Boolean developer, global::System.DateTime loginDate) {
            // Each argument goes through its property setter, so every assignment raises change
            // reports on the new, still detached object. All seven parameters are value types, so
            // none of them can trip the non-null check that string setters apply.
            Permission permission = new Permission();
            permission.Id = id;
            permission.UserId = userId;
            permission.AppId = appId;
            permission.StdRoleId = stdRoleId;
            permission.StdGroupId = stdGroupId;
            permission.Developer = developer;
            permission.LoginDate = loginDate;
            return permission;
        }
        #endregion
    }
}
