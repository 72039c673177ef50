/*
 * Keeps one process-wide NHibernate configuration and session factory in static fields and opens
 * sessions from them. Whichever of the Configuration property or BuildConfiguration runs first
 * creates the configuration. Only BuildConfiguration adds the connection string, proxy factory,
 * interceptor and filter definitions. If the property is read first, BuildConfiguration later
 * finds the field already set and adds none of these. The session factory is built once, from
 * whatever configuration exists at that moment. The methods that take a connection call
 * BuildConfiguration, open the connection if it is closed and hand it to SysDefs.Load before
 * opening a session.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Zentafen.DbModel.Entities;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Driver;
using Zentafen.Db.Common;
using System.Collections.Generic;
using NHibernate.Context;
using NHibernate.Engine;
using NHibernate.Criterion;
using NHibernate.Transform;
using Npgsql;

namespace Zentafen.DbModel
{
    public class NHibernateHelper
    {
        private static ISessionFactory _sessionFactory;
        private static Configuration _configuration;

        /// <summary>
        /// Lazily creates a bare configuration from CreateConfiguration, without any of the
        /// settings BuildConfiguration applies.
        /// </summary>
        internal static Configuration Configuration => _configuration
                                                       ?? (_configuration = Zentafen3ConfigurationHelper.CreateConfiguration());

        public static ISessionFactory GetSessionFactory()
        {
            // The factory is built once and never rebuilt, so a configuration or connection string
            // that changes later does not reach it.
            if (_sessionFactory == null)
            {
                var configuration = Configuration;
                _sessionFactory = configuration.BuildSessionFactory();
            }

            return _sessionFactory;
        }

        public static ISession OpenSession()
        {
            // Each stateful session gets its own new SecurityInterceptor, and in this overload the
            // factory supplies the connection.
            var interceptor = new SecurityInterceptor();
            var session = GetSessionFactory().WithOptions();
            session = session.Interceptor(interceptor);
            return session.OpenSession();
        }

        public static ISession OpenSession(DbConnection connection)
        {
            // Makes sure the configuration exists before the factory is first built. Only the
            // first connection string ever passed in is stored in it.
            BuildConfiguration(connection.ConnectionString);

            if (connection.State == ConnectionState.Closed)
                connection.Open();

            // SysDefs.Load receives the connection only after it has been opened.
            SysDefs.Load(connection);

            var interceptor = new SecurityInterceptor();
            var session = GetSessionFactory().WithOptions();
            session = session.Interceptor(interceptor);
            // The session runs on the caller's connection instead of one taken from the factory.
            session = session.Connection(connection);
            return session.OpenSession();
        }

        public static IStatelessSession OpenStatelessSession(DbConnection connection)
        {
            BuildConfiguration(connection.ConnectionString);

            if (connection.State == ConnectionState.Closed)
                connection.Open();

            // The connection is passed through an "as" cast, so a connection that is not an
            // NpgsqlConnection reaches SysDefs.Load as null.
            SysDefs.Load(connection as NpgsqlConnection);

            // Stateless sessions are opened without a SecurityInterceptor here.
            return GetSessionFactory().OpenStatelessSession(connection);
        }

        internal static Configuration BuildConfiguration(string connectionString)
        {
            if(_configuration == null)
            { 
                _configuration = Zentafen3ConfigurationHelper.CreateConfiguration();
                _configuration.Properties.Remove("bytecode.provider");
                _configuration.SetProperty("proxyfactory.factory_class", "NHibernate.Bytecode.StaticProxyFactoryFactory, NHibernate");
                _configuration.Properties[NHibernate.Cfg.Environment.ConnectionString] = connectionString;
                // This interceptor is set at configuration level and is separate from the
                // per-session instances the OpenSession methods supply.
                _configuration.SetInterceptor(new SecurityInterceptor());
                _configuration.SetProperty("hbm2ddl.keywords", "none");
                _configuration.SetProperty(NHibernate.Cfg.Environment.PrepareSql, "true");
                // The deleted-row filters DbFacade.SetDeletedFilter enables.
                AddFilterDefinitions();
            }

            return _configuration;
        }

        /// <summary>
        /// Registers four named filters with the same condition, which compares the DeleteCode
        /// column with an Int16 deleteCode parameter. Each filter gets its own parameter
        /// dictionary, and the final true makes it apply to many-to-one associations.
        /// </summary>
        internal static void AddFilterDefinitions()
        {
            var parameters = new Dictionary<string, NHibernate.Type.IType>(1);
            parameters.Add("deleteCode", NHibernateUtil.GuessType(typeof(Int16)));
            SetFilterDefinition(new NHibernate.Engine.FilterDefinition("DeletedHistGeoObjectFilter", ":deleteCode = `DeleteCode`", parameters, true));

            parameters = new Dictionary<string, NHibernate.Type.IType>(1);
            parameters.Add("deleteCode", NHibernateUtil.GuessType(typeof(Int16)));
            SetFilterDefinition(new NHibernate.Engine.FilterDefinition("DeletedDefinitionFilter", ":deleteCode = `DeleteCode`", parameters, true));

            parameters = new Dictionary<string, NHibernate.Type.IType>(1);
            parameters.Add("deleteCode", NHibernateUtil.GuessType(typeof(Int16)));
            SetFilterDefinition(new NHibernate.Engine.FilterDefinition("DeletedObjectFilter", ":deleteCode = `DeleteCode`", parameters, true));

            parameters = new Dictionary<string, NHibernate.Type.IType>(1);
            parameters.Add("deleteCode", NHibernateUtil.GuessType(typeof(Int16)));
            SetFilterDefinition(new NHibernate.Engine.FilterDefinition("DeletedAttributeFilter", ":deleteCode = `DeleteCode`", parameters, true));
        }

        /// <summary>
        /// Requires _configuration to be set already. A definition whose name exists replaces the
        /// old one, so repeated calls leave exactly one definition per name, and
        /// AddFilterDefinition is reached only for new names.
        /// </summary>
        internal static void SetFilterDefinition(NHibernate.Engine.FilterDefinition filterDef)
        {
            if(_configuration.FilterDefinitions.ContainsKey(filterDef.FilterName))
            { 
                _configuration.FilterDefinitions[filterDef.FilterName] = filterDef;
                return;
            }

            _configuration.AddFilterDefinition(filterDef);
        }


        /// <summary>
        /// Creates the target folder if it is missing, then writes one file per listed entity type,
        /// overwriting any files with the same names.
        /// </summary>
        public static void DumpMapping(string targetDirectory)
        {
            var diTargetDirectory = new DirectoryInfo(targetDirectory);
            if (!diTargetDirectory.Exists)
                diTargetDirectory.Create();

            SaveEntityMapping(typeof(AlternativeDef), diTargetDirectory);
            SaveEntityMapping(typeof(AlternativeMember), diTargetDirectory);
            SaveEntityMapping(typeof(Entities.Attribute), diTargetDirectory);
            SaveEntityMapping(typeof(AttributeDef), diTargetDirectory);
            SaveEntityMapping(typeof(AttributeMember), diTargetDirectory);
            SaveEntityMapping(typeof(AttributeValue), diTargetDirectory);
            SaveEntityMapping(typeof(BinaryAttributeValue), diTargetDirectory);
            SaveEntityMapping(typeof(ClassDef), diTargetDirectory);
            SaveEntityMapping(typeof(Definition), diTargetDirectory);
            SaveEntityMapping(typeof(DefinitionEventRel), diTargetDirectory);
            SaveEntityMapping(typeof(DeletedMetaObject), diTargetDirectory);
            SaveEntityMapping(typeof(DeletedObject), diTargetDirectory);
            SaveEntityMapping(typeof(Event), diTargetDirectory);
            SaveEntityMapping(typeof(FreeText), diTargetDirectory);
            SaveEntityMapping(typeof(GeoObject), diTargetDirectory);
            SaveEntityMapping(typeof(GeoObjectDef), diTargetDirectory);
            SaveEntityMapping(typeof(HistoricGeoObject), diTargetDirectory);
            SaveEntityMapping(typeof(GeoRel), diTargetDirectory);
            SaveEntityMapping(typeof(InfoGroupDef), diTargetDirectory);
            SaveEntityMapping(typeof(Entities.Object), diTargetDirectory);
            SaveEntityMapping(typeof(ObjectDef), diTargetDirectory);
            SaveEntityMapping(typeof(ObjectEventRel), diTargetDirectory);
            SaveEntityMapping(typeof(ObjectRel), diTargetDirectory);
            SaveEntityMapping(typeof(RelationDef), diTargetDirectory);
            SaveEntityMapping(typeof(RelationRule), diTargetDirectory);
            SaveEntityMapping(typeof(RelationTypeDef), diTargetDirectory);
            SaveEntityMapping(typeof(SubClassDef), diTargetDirectory);
            SaveEntityMapping(typeof(SymbolDef), diTargetDirectory);
            SaveEntityMapping(typeof(VersionReference), diTargetDirectory);
        }

        /// <summary>
        /// Reads a static non-public MappingXml property by reflection and saves it as the type
        /// name plus .xml, for example ClassDef.xml. A type without that property, or whose value
        /// is not an XDocument, is skipped silently.
        /// </summary>
        private static void SaveEntityMapping(Type entityType, DirectoryInfo diTargetDirectory)
        {
            string filePath = Path.Combine(diTargetDirectory.FullName, entityType.Name + ".xml");
            var prop = entityType.GetProperty("MappingXml", BindingFlags.Static | BindingFlags.NonPublic);
            if (prop != null)
            {
                XDocument mapping = prop.GetValue(null, null) as XDocument;
                if (mapping != null)
                    mapping.Save(filePath);
            }
        }
    }
}
