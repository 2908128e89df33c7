/*
 * User maps the EfaModel User entity: a Guid key, three required strings (login name, display
 * name, language) and a superuser flag. Each scalar setter reports the change to Entity
 * Framework's tracking. The Permissions collection gathers the Permission rows linked through
 * FK_Permissions_Users. CreateUser sets every scalar through those setters, so the string null
 * checks run at construction.
 */
namespace Midafen.Framework.Models {
    using System;
    using System.Data.Objects.DataClasses;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;


    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityTypeAttribute(NamespaceName="EfaModel", Name="User")]
    public class User : EntityObject {
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public global::System.Guid Id {
            get {
                return this._Id;
            }
            set {
                // Only the key setter compares before writing; reassigning an equal Guid raises no
                // change reports.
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
        public global::System.String LoginName {
            get {
                return this._LoginName;
            }
            set {
                this.ReportPropertyChanging("LoginName");
                // LoginName rejects null through SetValidValue with isNullable false, which throws
                // a ConstraintException. An empty string passes.
                this._LoginName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("LoginName");
            }
        }
        private global::System.String _LoginName;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.String Name {
            get {
                return this._Name;
            }
            set {
                this.ReportPropertyChanging("Name");
                this._Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Boolean Superuser {
            get {
                return this._Superuser;
            }
            set {
                this.ReportPropertyChanging("Superuser");
                this._Superuser = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Superuser");
            }
        }
        private global::System.Boolean _Superuser;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.String Language {
            get {
                return this._Language;
            }
            set {
                this.ReportPropertyChanging("Language");
                // Language follows the same non-null string rule as LoginName and Name.
                this._Language = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Language");
            }
        }
        private global::System.String _Language;
        #region Navigation Properties
        /// <summary>
        /// This is the collection end of FK_Permissions_Users, the counterpart of Permission.User.
        /// </summary>
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Permissions_Users", "Permissions")]
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        public EntityCollection<Permission> Permissions {
            get {
                // The returned collection is managed by the relationship manager and holds only
                // permissions that have been loaded or added.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Permission>("EfaModel.FK_Permissions_Users", "Permissions");
            }
            set {
                // A null assignment is skipped, so the collection cannot be cleared by setting it
                // to null.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Permission>("EfaModel.FK_Permissions_Users", "Permissions", value);
                }
            }
        }
        #endregion

        #region Factory Method
        /// <summary>
        /// Create a new User object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="loginName">Initial value of the LoginName property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="superuser">Initial value of the Superuser property.</param>
        /// <param name="language">Initial value of the Language property.</param>
        public static User CreateUser(global::System.Guid id, global::System.String loginName, global::System.String name, global::System.Boolean superuser, global::System.String language) {
            // The strings are assigned in order: login name, name, then language. The first null
            // among them throws, and no User is returned.
            User user = new User();
            user.Id = id;
            user.LoginName = loginName;
            user.Name = name;
            user.Superuser = superuser;
            user.Language = language;
            return user;
        }
        #endregion
    }
}
