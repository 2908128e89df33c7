/*
 * Entity Framework entity for the LoginModel Login type, keyed by a Guid Id and carrying two
 * required strings. Each setter wraps the assignment in ReportPropertyChanging and
 * ReportPropertyChanged, so the ObjectContext's change tracker records the edit.
 */
namespace Midafen.Framework.Models {
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// Maps to the LoginModel Login entity: the account's Id (the Efa User Id), the hash of login
    /// name and password, and the database key encrypted under them.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityTypeAttribute(NamespaceName="LoginModel", Name="Login")]
    public class Login : EntityObject {
        /// <summary>
        /// EntityKeyProperty makes Id the key by which the context identifies this entity.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public global::System.Guid Id {
            get {
                return this._Id;
            }
            set {
                // Assigning the same Guid does nothing and reports no change; the string setters
                // below report a change even when the value is the same.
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
        public global::System.String HashCode {
            get {
                return this._HashCode;
            }
            set {
                this.ReportPropertyChanging("HashCode");
                // Because isNullable is false, SetValidValue throws a ConstraintException for
                // null; an empty string is accepted.
                this._HashCode = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("HashCode");
            }
        }
        private global::System.String _HashCode;
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.String DbKey {
            get {
                return this._DbKey;
            }
            set {
                this.ReportPropertyChanging("DbKey");
                // As with HashCode, null is refused here and any non-null string is stored.
                this._DbKey = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("DbKey");
            }
        }
        private global::System.String _DbKey;
    }
}
