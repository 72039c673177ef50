/*
 * Builds the NHibernate configuration for the model. A new Configuration is set to the PostgreSQL
 * 8.3 dialect and the Npgsql driver, then given each entity's mapping XML, followed by the mapping
 * resources embedded in this assembly. No connection string is set here. ApplyConfiguration can
 * also be run on a configuration created elsewhere.
 */
using System;
using Zentafen.DbModel.Entities;
using System.Xml.Linq;
using NHibernate.Cfg;

namespace Zentafen.DbModel
{
	public static class Zentafen3ConfigurationHelper
	{
		/// <summary>
		/// Creates and returns the <see cref="Configuration"/> for this model.
		/// </summary>
		public static Configuration CreateConfiguration()
		{
		    // The CustomPrincipal is built only for the effects of its constructor; the instance
		    // is not kept.
		    new Db.Common.CustomPrincipal();
			var cfg = new Configuration();

            // PostgreSQL's dialect and driver; the connection string is the session's (NHibernateHelper.BuildConfiguration).
		    cfg.SetProperty(NHibernate.Cfg.Environment.Dialect, typeof(NHibernate.Dialect.PostgreSQL83Dialect).AssemblyQualifiedName);
		    cfg.SetProperty(NHibernate.Cfg.Environment.ConnectionDriver, typeof(NHibernate.Driver.NpgsqlDriver).AssemblyQualifiedName);

            ApplyConfiguration(cfg);

            return cfg;
		}

	    public static void ApplyConfiguration(Configuration configuration)
	    {
            // The empty model document goes first; it only names this assembly and the entities
            // namespace.
            configuration.AddXml(ModelMappingXml.ToString());
	        configuration.AddXml(AlternativeDef.MappingXml.ToString());
	        configuration.AddXml(AlternativeMember.MappingXml.ToString());
	        configuration.AddXml(Entities.Attribute.MappingXml.ToString());
	        configuration.AddXml(AttributeDef.MappingXml.ToString());
	        configuration.AddXml(BinaryAttributeValue.MappingXml.ToString());
			configuration.AddXml(ClassDef.MappingXml.ToString());
			configuration.AddXml(Definition.MappingXml.ToString());
			configuration.AddXml(DefinitionEventRel.MappingXml.ToString());
			configuration.AddXml(Event.MappingXml.ToString());
			configuration.AddXml(FreeText.MappingXml.ToString());
			configuration.AddXml(GeoObject.MappingXml.ToString());
			configuration.AddXml(GeoObjectDef.MappingXml.ToString());
			configuration.AddXml(InfoGroupDef.MappingXml.ToString());
			configuration.AddXml(Entities.Object.MappingXml.ToString());
			configuration.AddXml(ObjectDef.MappingXml.ToString());
			configuration.AddXml(ObjectEventRel.MappingXml.ToString());
			configuration.AddXml(ObjectRel.MappingXml.ToString());
			configuration.AddXml(RelationDef.MappingXml.ToString());
			configuration.AddXml(RelationRule.MappingXml.ToString());
			configuration.AddXml(RelationTypeDef.MappingXml.ToString());
			configuration.AddXml(SubClassDef.MappingXml.ToString());
			configuration.AddXml(SymbolDef.MappingXml.ToString());
			configuration.AddXml(VersionReference.MappingXml.ToString());
			configuration.AddXml(DeletedObject.MappingXml.ToString());
			configuration.AddXml(DeletedMetaObject.MappingXml.ToString());
			configuration.AddXml(AttributeMember.MappingXml.ToString());
			configuration.AddXml(GraduateSymbolDef.MappingXml.ToString());
			configuration.AddXml(AttributeValue.MappingXml.ToString());
			configuration.AddXml(HistoricGeoObject.MappingXml.ToString());
			configuration.AddXml(GeoRel.MappingXml.ToString());
			configuration.AddXml(GeoObjectRule.MappingXml.ToString());

	        // AddAssembly then adds the embedded .hbm.xml resources. NHibernate rejects a class
	        // that is mapped twice, so those resources must not repeat the classes added above.
	        var asm = typeof(Zentafen3ConfigurationHelper).Assembly;
            configuration.AddAssembly(asm);
	    }

		/// <summary>
		/// The document is parsed anew on every read, so each caller gets its own XDocument, and
		/// its assembly attribute is the assembly's simple name.
		/// </summary>
		public static XDocument ModelMappingXml
		{
            get
	        {
		        var asm = typeof(Zentafen3ConfigurationHelper).Assembly;
		        var name = asm.GetName();

			    return XDocument.Parse(@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + name.Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
</hibernate-mapping>");
		    }
		}
	}
}
