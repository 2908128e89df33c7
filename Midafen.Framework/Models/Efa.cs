namespace Midafen.Framework.Models
{
    #region USING

    using System;
    using System.Xml.Serialization;
    using System.Data.Objects;
    using System.Data.EntityClient;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using System.Data.Objects.DataClasses;

    #endregion USING

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public partial class EfaEntities : ObjectContext
    {
        #region Private Fields
        /// <summary>
        /// Each backing field stays null until its property is first read.
        /// </summary>
        private ObjectSet<Application> _Applications;
        private ObjectSet<Group> _Groups;
        private ObjectSet<Permission> _Permissions;
        private ObjectSet<Role> _Roles;
        private ObjectSet<StandardGroup> _StandardGroups;
        private ObjectSet<StandardRole> _StandardRoles;
        private ObjectSet<User> _Users;
        #endregion
    
        #region Constructors
    
        /// <summary>
        /// Initializes a new EfaEntities object using the connection string found in the 'EfaEntities' section of the application configuration file.
        /// </summary>
        public EfaEntities() : base("name=EfaEntities", "EfaEntities")
        {
            // Lazy loading lets navigation properties such as Group.Application load on first
            // read, as long as the context is alive and the entity is attached to it.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new EfaEntities object.
        /// </summary>
        public EfaEntities(System.String connectionString) : base(connectionString, "EfaEntities")
        {
            // Accepts a full entity connection string or a "name=..." entry from the configuration
            // file. The container name stays EfaEntities either way.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new EfaEntities object.
        /// </summary>
        public EfaEntities(EntityConnection connection) : base(connection, "EfaEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion

        #region ObjectSet Properties
    
        /// <summary>
        /// Created once per context and then cached. The string must equal the entity set name in
        /// the model, or creation fails at run time.
        /// </summary>
        public ObjectSet<Application> Applications
        {
            get
            {
                if ((_Applications == null))
                {
                    _Applications = base.CreateObjectSet<Application>("Applications");
                }
                return _Applications;
            }
        }
        
        /// <summary>
        /// The sets are independent, so reading one never creates another.
        /// </summary>
        public ObjectSet<Group> Groups
        {
            get
            {
                if ((_Groups == null))
                {
                    _Groups = base.CreateObjectSet<Group>("Groups");
                }
                return _Groups;
            }
        }
        
        public ObjectSet<Permission> Permissions
        {
            get
            {
                if ((_Permissions == null))
                {
                    _Permissions = base.CreateObjectSet<Permission>("Permissions");
                }
                return _Permissions;
            }
        }
        
        public ObjectSet<Role> Roles
        {
            get
            {
                if ((_Roles == null))
                {
                    _Roles = base.CreateObjectSet<Role>("Roles");
                }
                return _Roles;
            }
        }
        
        public ObjectSet<StandardGroup> StandardGroups
        {
            get
            {
                if ((_StandardGroups == null))
                {
                    _StandardGroups = base.CreateObjectSet<StandardGroup>("StandardGroups");
                }
                return _StandardGroups;
            }
        }
        
        public ObjectSet<StandardRole> StandardRoles
        {
            get
            {
                if ((_StandardRoles == null))
                {
                    _StandardRoles = base.CreateObjectSet<StandardRole>("StandardRoles");
                }
                return _StandardRoles;
            }
        }
        
        public ObjectSet<User> Users
        {
            get
            {
                if ((_Users == null))
                {
                    _Users = base.CreateObjectSet<User>("Users");
                }
                return _Users;
            }
        }

        #endregion
        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Applications EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToApplications(Application application)
        {
            // Adds the application as Added, together with any related groups, permissions and
            // roles reachable from it that the context does not track yet. Nothing is written
            // until the context saves.
            base.AddObject("Applications", application);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the Groups EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToGroups(Group group)
        {
            // Adding a group also adds its Application or StandardGroup when either is set and not
            // yet tracked.
            base.AddObject("Groups", group);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the Permissions EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPermissions(Permission permission)
        {
            base.AddObject("Permissions", permission);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the Roles EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToRoles(Role role)
        {
            base.AddObject("Roles", role);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the StandardGroups EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToStandardGroups(StandardGroup standardGroup)
        {
            base.AddObject("StandardGroups", standardGroup);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the StandardRoles EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToStandardRoles(StandardRole standardRole)
        {
            base.AddObject("StandardRoles", standardRole);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the Users EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToUsers(User user)
        {
            base.AddObject("Users", user);
        }

        #endregion
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EfaModel", Name="Application")]
    [DataContractAttribute(IsReference=true)]
    [Serializable()]
    public partial class Application : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Application object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="offlineDays">Initial value of the OfflineDays property.</param>
        public static Application CreateApplication(global::System.Guid id, global::System.String name, global::System.Int32 offlineDays)
        {
            // Sets only the required values; the navigation collections start empty. A null name
            // throws through the Name setter.
            Application application = new Application();
            application.Id = id;
            application.Name = name;
            application.OfflineDays = offlineDays;
            return application;
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// PrimitiveProperty Id of Type Guid, IsNullable=False
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // An equal value skips the notifications. A real key change on a tracked entity is
                // rejected by Entity Framework.
                if (_Id != value)
                {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Guid _Id;
        partial void OnIdChanging(global::System.Guid value);
        partial void OnIdChanged();
        
        /// <summary>
        /// PrimitiveProperty Name of Type String, IsNullable=False
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                OnNameChanging(value);
                ReportPropertyChanging("Name");
                // Name is required, so assigning null throws a ConstraintException.
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
                OnNameChanged();
            }
        }
        private global::System.String _Name;
        partial void OnNameChanging(global::System.String value);
        partial void OnNameChanged();
        
        /// <summary>
        /// PrimitiveProperty OfflineDays of Type Int32, IsNullable=False
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 OfflineDays
        {
            get
            {
                return _OfflineDays;
            }
            set
            {
                // No range check is applied; zero or negative day counts are stored as given.
                OnOfflineDaysChanging(value);
                ReportPropertyChanging("OfflineDays");
                _OfflineDays = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OfflineDays");
                OnOfflineDaysChanged();
            }
        }
        private global::System.Int32 _OfflineDays;
        partial void OnOfflineDaysChanging(global::System.Int32 value);
        partial void OnOfflineDaysChanged();

        #endregion
        #region Navigation Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore]
        [XmlIgnore()]
        [DataMemberAttribute()]   
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Groups_Applications", "Groups")]
        public EntityCollection<Group> Groups
        {
            get
            {
                // Returns the same live collection on every read. While the application is
                // attached and lazy loading is on, enumerating the collection loads the related
                // groups on first use.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Group>("EfaModel.FK_Groups_Applications", "Groups");
            }
            set
            {
                // A null assignment is ignored and the current collection stays in place. A
                // non-null collection is taken over when a serialiser rebuilds the object graph.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Group>("EfaModel.FK_Groups_Applications", "Groups", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore]
        [XmlIgnore()]
        [DataMemberAttribute()]   
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Permissions_Applications", "Permissions")]
        public EntityCollection<Permission> Permissions
        {
            get
            {
                // Follows the same pattern as Groups, over the permissions foreign key.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Permission>("EfaModel.FK_Permissions_Applications", "Permissions");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Permission>("EfaModel.FK_Permissions_Applications", "Permissions", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore]
        [XmlIgnore()]
        [DataMemberAttribute()]   
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Roles_Applications", "Roles")]
        public EntityCollection<Role> Roles
        {
            get
            {
                // Follows the same pattern as Groups, over the roles foreign key.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Role>("EfaModel.FK_Roles_Applications", "Roles");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Role>("EfaModel.FK_Roles_Applications", "Roles", value);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EfaModel", Name="Group")]
    [DataContractAttribute(IsReference=true)]
    [Serializable()]
    public partial class Group : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Group object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="stdGroupId">Initial value of the StdGroupId property.</param>
        /// <param name="appId">Initial value of the AppId property.</param>
        public static Group CreateGroup(global::System.Guid id, global::System.Guid stdGroupId, global::System.Guid appId)
        {
            // The factory does not check that the application and the standard group these keys
            // refer to exist. That only surfaces when the context saves.
            Group group = new Group();
            group.Id = id;
            group.StdGroupId = stdGroupId;
            group.AppId = appId;
            return group;
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// PrimitiveProperty Id of Type Guid, IsNullable=False
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // As with the other keys, an equal value raises no change events.
                if (_Id != value)
                {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Guid _Id;
        partial void OnIdChanging(global::System.Guid value);
        partial void OnIdChanged();
        
        /// <summary>
        /// PrimitiveProperty StdGroupId of Type Guid, IsNullable=False
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid StdGroupId
        {
            get
            {
                return _StdGroupId;
            }
            set
            {
                // The standard group's key as a raw value, kept alongside the StandardGroup
                // navigation property.
                OnStdGroupIdChanging(value);
                ReportPropertyChanging("StdGroupId");
                _StdGroupId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("StdGroupId");
                OnStdGroupIdChanged();
            }
        }
        private global::System.Guid _StdGroupId;
        partial void OnStdGroupIdChanging(global::System.Guid value);
        partial void OnStdGroupIdChanged();
        
        /// <summary>
        /// PrimitiveProperty AppId of Type Guid, IsNullable=False
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid AppId
        {
            get
            {
                return _AppId;
            }
            set
            {
                // The owning application's key as a raw value, kept alongside the Application
                // navigation property.
                OnAppIdChanging(value);
                ReportPropertyChanging("AppId");
                _AppId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AppId");
                OnAppIdChanged();
            }
        }
        private global::System.Guid _AppId;
        partial void OnAppIdChanging(global::System.Guid value);
        partial void OnAppIdChanged();

        #endregion
        #region Navigation Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore]
        [XmlIgnore()]
        [DataMemberAttribute()]   
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Groups_Applications", "Applications")]
        public Application Application
        {
            get
            {
                // Null when the application is not loaded and cannot be loaded lazily, for example
                // on a detached group.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Application>("EfaModel.FK_Groups_Applications", "Applications").Value;
            }
            // Assigning null removes the link to the application. Relating entities tracked by two
            // different contexts throws.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Application>("EfaModel.FK_Groups_Applications", "Applications").Value = value;
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [Browsable(false)]
        [DataMemberAttribute()]
        public EntityReference<Application> ApplicationReference
        {
            get
            {
                // Exposes the reference itself, so callers can check IsLoaded or call Load instead
                // of relying on lazy loading.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Application>("EfaModel.FK_Groups_Applications", "Applications");
            }
            set
            {
                // Null is ignored here, as in the collection setters.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Application>("EfaModel.FK_Groups_Applications", "Applications", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore]
        [XmlIgnore()]
        [DataMemberAttribute()]   
        [EdmRelationshipNavigationPropertyAttribute("EfaModel", "FK_Groups_StandardGroups", "StandardGroups")]
        public StandardGroup StandardGroup
        {
            get
            {
                // Behaves like Application: null until the standard group is loaded.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardGroup>("EfaModel.FK_Groups_StandardGroups", "StandardGroups").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardGroup>("EfaModel.FK_Groups_StandardGroups", "StandardGroups").Value = value;
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [Browsable(false)]
        [DataMemberAttribute()]
        public EntityReference<StandardGroup> StandardGroupReference
        {
            get
            {
                // Gives explicit load control over the standard group, the same way
                // ApplicationReference does for the application.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StandardGroup>("EfaModel.FK_Groups_StandardGroups", "StandardGroups");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<StandardGroup>("EfaModel.FK_Groups_StandardGroups", "StandardGroups", value);
                }
            }
        }
        #endregion
    }
}
