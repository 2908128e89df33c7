/*
 * StandardGroup maps the EfaModel StandardGroup entity: a Guid key and a required name, with
 * collections of the Group and Permission rows that point at it. The collections are read and set
 * through the relationship manager by association name. CreateStandardGroup builds a detached
 * instance through the property setters.
 */
namespace Midafen.Framework.Models {
    using System;
    using System.Data.Objects.DataClasses;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;


    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityTypeAttribute(NamespaceName="EfaModel", Name="StandardGroup")]
    public class StandardGroup : EntityObject {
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
                // Passing false as isNullable makes SetValidValue throw a ConstraintException for
                // a null name. The change-reporting call above has already run by then.
                this._Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
        #region Navigation Properties
        /// <summary>
        /// This is the many side of FK_Groups_StandardGroups. The getter returns the collection
        /// object that Entity Framework manages, which stays empty until related rows are loaded or
        /// added.
        /// </summary>
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Groups_StandardGroups", "Groups")]
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        public EntityCollection<Group> Groups {
            get {
                // GetRelatedCollection hands back the same managed collection that Add, Remove and
                // Load work on. Callers change membership through it rather than by replacing it.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Group>("EfaModel.FK_Groups_StandardGroups", "Groups");
            }
            set {
                // A null collection is ignored; only a non-null one is passed to
                // InitializeRelatedCollection.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Group>("EfaModel.FK_Groups_StandardGroups", "Groups", value);
                }
            }
        }
        /// <summary>
        /// This is the other end of Permission.StandardGroup.
        /// </summary>
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Permissions_StandardGroups", "Permissions")]
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        public EntityCollection<Permission> Permissions {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Permission>("EfaModel.FK_Permissions_StandardGroups", "Permissions");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Permission>("EfaModel.FK_Permissions_StandardGroups", "Permissions", value);
                }
            }
        }
        #endregion

        #region Factory Method
        /// <summary>
        /// Create a new StandardGroup object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        public static StandardGroup CreateStandardGroup(global::System.Guid id, global::System.String name) {
            // A null name makes the Name setter throw here, so no StandardGroup is returned.
            StandardGroup standardGroup = new StandardGroup();
            standardGroup.Id = id;
            standardGroup.Name = name;
            return standardGroup;
        }
        #endregion
    }
}
