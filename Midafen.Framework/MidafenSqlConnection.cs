/*
 * Builds an Entity Framework connection to either a local SQL Server Compact 3.5 file or a SQL
 * Server 2008 database, starting from an entities type. The constructor fills a SQL connection
 * string and picks the provider name and manifest token. It then rewrites the embedded .ssdl store
 * schema of that type's model for the chosen provider, saves it to a temp file and names that file
 * in the metadata string. EntityConnection is built lazily from both builders on first read.
 * Dispose deletes the temp file, so dispose an instance once its connection is no longer needed.
 */
using System;
using System.Data.EntityClient;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using Midafen.Framework.Enums;
using Midafen.Framework.Models;

namespace Midafen.Framework
{
    public class MidafenSqlConnection : IDisposable
    {
        public const string MIDAFEN_PATH = "Midafen";

        /// <summary>
        /// The provider invariant name and manifest token written into the rewritten .ssdl for
        /// Compact 3.5 files; the 2008 pair below does the same for the server.
        /// </summary>
        private const string CE35_PROVIDER = "System.Data.SqlServerCe.3.5";
        private const string CE35_PROVIDER_MT = "3.5";

        private const string SERVER2008_PROVIDER = "System.Data.SqlClient";
        private const string SERVER2008_PROVIDER_MT = "2008";

        private readonly SqlConnectionStringBuilder mSqlConnectionStringBuilder;
        private readonly EntityConnectionStringBuilder mEntityConnectionStringBuilder;
        private readonly string mManifestToken;
        /// <summary>
        /// Created on the first read of EntityConnection and reused after that.
        /// </summary>
        private EntityConnection mEntityConnection;
        /// <summary>
        /// Path of the rewritten .ssdl in the temp folder; it stays null if CreateMetaData returns
        /// before saving, and then Dispose does nothing.
        /// </summary>
        private string mTempSsdlFile;

        public EntityConnection EntityConnection
        {
            get
            {
                // The provider connection string is copied in only here, so changes to the SQL
                // builder after the first read never reach the cached connection.
                if (mEntityConnection == null)
                {
                    mEntityConnectionStringBuilder.ProviderConnectionString = mSqlConnectionStringBuilder.ToString();
                    mEntityConnection = new EntityConnection(mEntityConnectionStringBuilder.ToString());
                }
                return mEntityConnection;
            }
        }

        public string ConnectionString
        {
            get
            {
                if (mSqlConnectionStringBuilder != null)
                    return mSqlConnectionStringBuilder.ToString();

                return string.Empty;
            }
        }

        public MidafenSqlConnection(Type entitiesType, ESqlVersion sqlVersion, string databaseName, string username, string password)
        {
            mSqlConnectionStringBuilder = new SqlConnectionStringBuilder();
            // Keeps the password out of the connection string once the connection has been opened.
            mSqlConnectionStringBuilder.PersistSecurityInfo = false;
            mEntityConnectionStringBuilder = new EntityConnectionStringBuilder();

            switch (sqlVersion)
            {
                case ESqlVersion.Ce35:
                    // The Login, Logging and Efa databases sit directly in the shared Midafen
                    // folder, and any other entities type gets a subfolder named after the entry
                    // assembly's title. For example, Login resolves to
                    // <CommonApplicationData>\Midafen\Login.sdf.
                    if (entitiesType == typeof(LoggingEntities) || entitiesType == typeof(LoginEntities) || entitiesType == typeof(EfaEntities))
                    {
                        mSqlConnectionStringBuilder.DataSource = string.Format("{0}{1}.sdf", GetDatabasePath(false), databaseName);
                    }
                    else
                    {
                        mSqlConnectionStringBuilder.DataSource = string.Format("{0}{1}.sdf", GetDatabasePath(true), databaseName);
                    }

                    // With an empty password the Compact file is opened without one.
                    if (!string.IsNullOrEmpty(password))
                    {
                        mSqlConnectionStringBuilder.Password = password;
                    }
                    
                    mEntityConnectionStringBuilder.Provider = CE35_PROVIDER;                    
                    mManifestToken = CE35_PROVIDER_MT;
                    break;

                case ESqlVersion.Server2008:
                    
                    // Server databases use a fixed host and SQL login credentials, and the
                    // database name becomes the initial catalog.
                    mSqlConnectionStringBuilder.DataSource = "sqlserver.example";
                    mSqlConnectionStringBuilder.InitialCatalog = databaseName;
                    mSqlConnectionStringBuilder.UserID = username;
                    mSqlConnectionStringBuilder.Password = password;
                    mEntityConnectionStringBuilder.Provider = SERVER2008_PROVIDER;
                    mManifestToken = SERVER2008_PROVIDER_MT;
                    break;

                // Any other version leaves the provider and manifest token unset before
                // CreateMetaData runs.
                default:
                    break;
            }

            // Must come after the switch, because it copies the chosen provider and token into the
            // schema.
            CreateMetaData(entitiesType, sqlVersion);
        }

        /// <summary>
        /// Returns the entry assembly's title, which names the folder for per-application
        /// databases; any failure, including a missing or empty title, yields an empty string.
        /// </summary>
        public static string GetApplicationName()
        {
            try
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                // With no entry assembly, the title of this framework assembly is used instead.
                if (entryAssembly == null)
                    entryAssembly = Assembly.GetExecutingAssembly();

                var titles = entryAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // A missing title is thrown, caught and traced, and the method then returns an
                // empty string. It is not logged: every log entry needs this name, so logging it
                // would come back here without end.
                if(titles.Length != 1)
                    throw new ApplicationException(string.Format("Title is not found in entry assembly: {0}. Please fill in the 'Assembly Information' of the properties!!!", entryAssembly.FullName));

                if(string.IsNullOrEmpty(((AssemblyTitleAttribute)titles[0]).Title))
                    throw new ApplicationException(string.Format("Title is not set in entry assembly: {0}. Please fill in the 'Assembly Information' of the properties!!!", entryAssembly.FullName));

                return ((AssemblyTitleAttribute)titles[0]).Title;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Finds the model's .ssdl resource in the assembly that defines entitiesType and replaces
        /// its Provider and ProviderManifestToken attributes with this connection's. The metadata
        /// then points at the edited copy, while the .csdl and .msl still come from resources. If
        /// the stream, the single Schema element or either attribute is missing, it returns early
        /// and Metadata is never set.
        /// </summary>
        private void CreateMetaData(Type entitiesType, ESqlVersion sqlVersion)
        {
            var assemblyContainingObject = Assembly.GetAssembly(entitiesType);
            if (assemblyContainingObject == null)
                throw new ArgumentException(string.Format("The entities object: '{0}', could not be found in any referenced assembly!", entitiesType.Name));

            // For example, LoginEntities gives Login, so a resource such as Models.Login.ssdl
            // matches and modelName becomes Models.Login; the first matching .ssdl in resource
            // order wins.
            var databaseProjectName = entitiesType.Name.Replace("Entities", string.Empty);

            //Check assembly for manifest files that contain the project name
            var resources = assemblyContainingObject.GetManifestResourceNames();
            var modelName = string.Empty;
            foreach (var resource in resources)
            {
                //the schema file of the project always has the ending .ssdl
                if (!resource.EndsWith(".ssdl"))
                    continue;

                if (resource.Contains(databaseProjectName))
                {
                    modelName = resource.Replace(".ssdl", string.Empty);
                    break;
                }
            }

            if (string.IsNullOrEmpty(modelName))
            {
                throw new ArgumentException(string.Format("The assembly: '{0}' should contain a model file (.ssdl) for the entities object: '{1}', but nothing is found! (searched for .ssdl files with '{2}' in its name)",
                                                          assemblyContainingObject.ManifestModule.Name, entitiesType.Name, databaseProjectName));
            }

            //Get file from assembly
            var ssdlFilename = string.Format("{0}.ssdl", modelName);
            var stream = assemblyContainingObject.GetManifestResourceStream(ssdlFilename);
            if (stream == null)
                return;

            //Load file stream and parse with xml
            var ssdl = new System.Xml.XmlDocument();
            // With no resolver, loading the schema fetches no external DTDs or entities.
            ssdl.XmlResolver = null;
            ssdl.Load(stream);
            stream.Dispose();

            //Get Schema element
            var elements = ssdl.GetElementsByTagName("Schema");
            if (elements.Count != 1)
                return;

            var schema = elements.Item(0);
            if (schema == null || schema.Attributes == null)
                return;

            //Get provider from Schema element
            var provider = schema.Attributes["Provider"];
            if (provider == null)
                return;

            //Set provider to different provider from ssdl file
            provider.Value = mEntityConnectionStringBuilder.Provider;

            //Get provider manifest token from Schema element
            var token = schema.Attributes["ProviderManifestToken"];
            if (token == null)
                return;

            //Set provider manifest token to corresponding token
            token.Value = mManifestToken;

            //Temporarily save the edited ssdl file and use it as argument in the entity connectionstring (the file is deleted in Dispose())
            mTempSsdlFile = string.Format("{0}{1}_{2}", Path.GetTempPath(), sqlVersion, ssdlFilename);
            ssdl.Save(mTempSsdlFile);

            mEntityConnectionStringBuilder.Metadata = string.Format("res://*/{0}.csdl|{1}|res://*/{0}.msl", modelName, mTempSsdlFile);
        }

        /// <summary>
        /// On success it returns the shared Midafen folder under CommonApplicationData, with the
        /// application title as a subfolder when asked and a title exists, ending in a backslash so
        /// the caller can append the file name. On failure it logs and returns an empty string,
        /// which leaves a bare file name.
        /// </summary>
        private string GetDatabasePath(bool includeApplication)
        {
            try
            {
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                folderPath += @"\Midafen\";
                if (includeApplication)
                {
                    var applicationName = GetApplicationName();
                    if (!string.IsNullOrEmpty(applicationName))
                        folderPath += @"\" + applicationName + @"\";
                }
                return folderPath;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            return string.Empty;
        }

        #region IDisposable
        /// <summary>
        /// Removes the temp schema file if CreateMetaData saved one; the file has to stay until
        /// then because the metadata string points at it.
        /// </summary>
        public void Dispose()
        {
            if (string.IsNullOrEmpty(mTempSsdlFile))
                return;

            File.Delete(mTempSsdlFile);
        }
        #endregion
    }
}
