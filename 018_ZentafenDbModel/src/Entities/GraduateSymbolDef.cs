using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;
using NHibernate.Validator.Engine;
using System.CodeDom.Compiler;
using System.Xml.Linq;

namespace Zentafen.DbModel.Entities;

[GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
public class GraduateSymbolDef : IGraduateSymbolDef
{

	#region Interface IGraduateSymbolDef

	ISymbolDef IGraduateSymbolDef.SymbolDef { get => SymbolDef; set => SymbolDef = (SymbolDef)value; }


	#endregion

	public virtual int Id { get; set; }


	public virtual int EndValue { get; set; }


	public virtual int StartValue { get; set; }


	[NotNull]
	[Length(Max = 255)]
	public virtual string Label { get; set; }


	public virtual double RangeEnd { get; set; }


	public virtual double RangeStart { get; set; }


	public virtual SymbolDef SymbolDef { get; set; }

	internal static XDocument MappingXml
	{
		get
		{
			return XDocument.Parse(
				"<?xml version='1.0' encoding='utf-8' ?>\r\n" +
				"<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'\r\n" +
				"                   assembly='" + typeof(GraduateSymbolDef).Assembly.GetName().Name + "'\r\n" +
				"                   namespace='Zentafen.DbModel.Entities'\r\n" +
				"                   >\r\n" +
				"  <class name='GraduateSymbolDef'\r\n" +
				"         table='`GraduateSymbolDef`'\r\n" +
				"         >\r\n" +
				"    <id name='Id'\r\n" +
				"        column='`Id`'\r\n" +
				"        >\r\n" +
				"      <generator class='sequence'>\r\n" +
				"        <param name='sequence'>graduatesymboldef_id_seq</param>\r\n" +
				"      </generator>\r\n" +
				"    </id>\r\n" +
				"    <property name='EndValue'\r\n" +
				"              column='`EndValue`'\r\n" +
				"              />\r\n" +
				"    <property name='StartValue'\r\n" +
				"              column='`StartValue`'\r\n" +
				"              />\r\n" +
				"    <property name='Label'\r\n" +
				"              column='`Label`'\r\n" +
				"              />\r\n" +
				"    <property name='RangeEnd'\r\n" +
				"              column='`RangeEnd`'\r\n" +
				"              />\r\n" +
				"    <property name='RangeStart'\r\n" +
				"              column='`RangeStart`'\r\n" +
				"              />\r\n" +
				"    <many-to-one name='SymbolDef' class='SymbolDef' column='`SymbolDefId`' />\r\n" +
				"  </class>\r\n" +
				"</hibernate-mapping>");
		}
	}
}
