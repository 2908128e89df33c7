/*
 * StandardRole maps the EfaModel StandardRole entity: a Guid key, a required name, and the
 * Permission and Role rows that refer to it. Scalar setters report changes to the change tracker.
 * The two collections are fetched through the relationship manager by association name.
 * CreateStandardRole builds a detached instance through the setters.
 */
namespace Midafen.Framework.Models {
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;


    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityTypeAttribute(NamespaceName="EfaModel", Name="StandardRole")]
    public class StandardRole : EntityObject {
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public global::System.Guid Id {
            get {
                return this._Id;
            }
            set {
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
        public global::System.String Name {
            get {
                return this._Name;
            }
            set {
                this.ReportPropertyChanging("Name");
                // With isNullable false, SetValidValue throws a ConstraintException when the name
                // is null, after the changing report has already been raised.
                this._Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
        #region Navigation Properties
        /// <summary>
        /// This is the collection end of FK_Permissions_StandardRoles, the counterpart of
        /// Permission.StandardRole. It is empty until its rows are loaded or added.
        /// </summary>
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Permissions_StandardRoles", "Permissions")]
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        public EntityCollection<Permission> Permissions {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Permission>("EfaModel.FK_Permissions_StandardRoles", "Permissions");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Permission>("EfaModel.FK_Permissions_StandardRoles", "Permissions", value);
                }
            }
        }
        /// <summary>
        /// This is the collection end of FK_Roles_StandardRoles, the counterpart of
        /// Role.StandardRole.
        /// </summary>
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Roles_StandardRoles", "Roles")]
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        public EntityCollection<Role> Roles {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Role>("EfaModel.FK_Roles_StandardRoles", "Roles");
            }
            set {
                // Assigning null leaves the current collection in place; only a non-null
                // collection is handed to InitializeRelatedCollection.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Role>("EfaModel.FK_Roles_StandardRoles", "Roles", value);
                }
            }
        }
        #endregion

        #region Factory Method
        /// <summary>
        /// Create a new StandardRole object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        public static StandardRole CreateStandardRole(global::System.Guid id, global::System.String name) {
            // Id is set before Name, so a null name throws after the key has been assigned on an
            // object that is then discarded.
            StandardRole standardRole = new StandardRole();
            standardRole.Id = id;
            standardRole.Name = name;
            return standardRole;
        }
        #endregion
    }
}
