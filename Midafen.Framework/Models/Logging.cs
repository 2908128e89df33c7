/*
 * Entity Framework entity for one log row keyed by a Guid, with a timestamp, type, application
 * name and message, all non-nullable. Every setter that runs follows the same sequence: a partial
 * Changing hook, ReportPropertyChanging, SetValidValue, ReportPropertyChanged, then a partial
 * Changed hook, so the context's change tracking sees each assignment.
 */
namespace Midafen.Framework.Models
{
    #region USING

    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data.EntityClient;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

	#endregion USING

    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="LoggingModel", Name="Logging")]
    [DataContractAttribute(IsReference=true)]
    public partial class Logging : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Erstellen Sie ein neues Logging-Objekt.
        /// </summary>
        /// <param name="id">Anfangswert der Id-Eigenschaft.</param>
        /// <param name="dateTime">Anfangswert der DateTime-Eigenschaft.</param>
        /// <param name="type">Anfangswert der Type-Eigenschaft.</param>
        /// <param name="application">Anfangswert der Application-Eigenschaft.</param>
        /// <param name="message">Anfangswert der Message-Eigenschaft.</param>
        public static Logging CreateLogging(global::System.Guid id, global::System.DateTime dateTime, global::System.String type, global::System.String application, global::System.String message)
        {
            // Assigning through the setters applies their checks, so a null type, application or
            // message throws here rather than later when saving.
            Logging logging = new Logging();
            logging.Id = id;
            logging.DateTime = dateTime;
            logging.Type = type;
            logging.Application = application;
            logging.Message = message;
            return logging;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// EntityKeyProperty=true makes Id the identity the context uses to track and attach this
        /// row.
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
                // Only the key setter skips equal values; the other setters report a change even
                // when the new value is the same as the old.
                if (_Id != value)
                {
                    OnIdChanging(value);
                    // Changing is reported before the field is written and Changed after it, so
                    // the tracker can record the old value.
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Guid _Id;
        /// <summary>
        /// Partial hooks: calls to them do nothing unless another part of this partial class
        /// implements them; Changing receives the new value before it is stored.
        /// </summary>
        partial void OnIdChanging(global::System.Guid value);
        partial void OnIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime DateTime
        {
            get
            {
                return _DateTime;
            }
            set
            {
                OnDateTimeChanging(value);
                ReportPropertyChanging("DateTime");
                _DateTime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DateTime");
                OnDateTimeChanged();
            }
        }
        private global::System.DateTime _DateTime;
        partial void OnDateTimeChanging(global::System.DateTime value);
        partial void OnDateTimeChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Type
        {
            get
            {
                return _Type;
            }
            set
            {
                OnTypeChanging(value);
                ReportPropertyChanging("Type");
                // Passing false as isNullable makes SetValidValue throw a ConstraintException on
                // null, matching IsNullable=false on the attribute.
                _Type = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Type");
                OnTypeChanged();
            }
        }
        private global::System.String _Type;
        partial void OnTypeChanging(global::System.String value);
        partial void OnTypeChanged();
    
        /// <summary>
        /// Application here is a plain string, unlike the CApplication object on CLogging.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Application
        {
            get
            {
                return _Application;
            }
            set
            {
                OnApplicationChanging(value);
                ReportPropertyChanging("Application");
                _Application = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Application");
                OnApplicationChanged();
            }
        }
        private global::System.String _Application;
        partial void OnApplicationChanging(global::System.String value);
        partial void OnApplicationChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Message
        {
            get
            {
                return _Message;
            }
            set
            {
                OnMessageChanging(value);
                ReportPropertyChanging("Message");
                // Empty strings pass; only null is rejected.
                _Message = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Message");
                OnMessageChanged();
            }
        }
        private global::System.String _Message;
        partial void OnMessageChanging(global::System.String value);
        partial void OnMessageChanged();

		#endregion
    }
}
