using System.CodeDom.Compiler;
using System.Xml.Linq;
using Zentafen.Db.Common;

namespace Zentafen.DbModel.Entities {
  [GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
  public class GeoObjectRule {

    internal static XDocument MappingXml {
      get {
        var mappingDocument = XDocument.Parse($@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='{typeof(GeoObjectRule).Assembly.GetName().Name}'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='GeoObjectRule'
         table='`GeoObjectRule`'
         >
    <composite-id>
      <key-property name='GeoObjDefId'
                    column='`GeoObjDefId`'
                    />
      <key-property name='ObjectDefId'
                    column='`ObjectDefId`'
                    />
    </composite-id>
    <many-to-one name='GeoObjDef' class='GeoObjectDef' column='`GeoObjDefId`' insert='false' update='false' />
    <many-to-one name='ObjectDef' class='ObjectDef' column='`ObjectDefId`' insert='false' update='false' />
  </class>
</hibernate-mapping>");
        return mappingDocument;
      }
    }



    #region Entity Properties
    
    public virtual int GeoObjDefId { get; set; }
    public virtual int ObjectDefId { get; set; }
    #endregion

    #region Associations
    public virtual GeoObjectDef GeoObjDef { get; set; }

    public virtual ObjectDef ObjectDef { get; set; }
    #endregion

    public override bool Equals(object obj) {
      if (obj == null || (obj.GetType() != GetType()))
        return false;
      var t = (GeoObjectRule)obj;
      if (t.GeoObjDefId != GeoObjDefId)
        return false;
      if (t.ObjectDefId != ObjectDefId)
        return false;
      return true;
    }

    public override int GetHashCode() {
      var hash = 0;
      hash = (19 * hash) + GeoObjDefId.GetHashCode();
      hash = (19 * hash) + ObjectDefId.GetHashCode();
      return hash;
    }
  }
}
