using System.Xml.Linq;
using Zentafen.Db.Common;

namespace Zentafen.DbModel.Entities;

[System.CodeDom.Compiler.GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
public class AttributeMember : PersistentBase, IAttributeMember
{
  public AttributeMember()
  {
    IsVisible = true;
    this.AlternativeMembers = new List<AlternativeMember>();
  }

  public virtual IAlternativeMember ConnectAlternativeDef(IAlternativeDef alternativeDef)
  {
    if (!this.AttributeDef.AlternativeDefs.Contains(alternativeDef))
    {
      throw new InvalidOperationException("Cannot connect an AlternativeDef not associated with selected AttributeDef");
    }
    AlternativeMember alternativeMember = new AlternativeMember();
    alternativeMember.AlternativeDef = (AlternativeDef)alternativeDef;
    alternativeDef.AlternativeMembersByAlternativeDef.Add(alternativeMember);
    alternativeMember.AttributeMember = this;
    AlternativeMembers.Add(alternativeMember);
    return alternativeMember;
  }

  public virtual void DisconnectAlternativeDef(IAlternativeDef alternativeDef)
  {
    if (!this.AttributeDef.AlternativeDefs.Contains(alternativeDef))
    {
      throw new InvalidOperationException("Cannot disconnect an AlternativeDef not associated with selected AttributeDef");
    }
    AlternativeMember alternativeMember = AlternativeMembers.Single(p => p.AlternativeDef == alternativeDef);
    alternativeMember.AlternativeDef.AlternativeMembersByAlternativeDef.Remove(alternativeMember);
    if (alternativeMember.Selection != null)
    {
      alternativeMember.Selection.AlternativeMembersBySelection.Remove(alternativeMember);
      alternativeMember.Selection = null;
    }
    AlternativeMembers.Remove(alternativeMember);
  }

  public virtual bool IsDisabledByControlAttribute(IObject? obj)
  {
    if (this.ControlAttributeDef == null)
    {
      return false;
    }
    IAttribute? attrib = obj?.GetAttribute(this.ControlAttributeDef.MetaId, AttributeHandling.CheckExisting);
    if (attrib == null || !attrib.HasValue)
    {
      return true;
    }
    return false;
  }

  public virtual IList<IAlternativeMember> GetAvailableAlternatives(IObject? obj)
  {
    List<IAlternativeMember> availableAlts = new List<IAlternativeMember>();
    foreach (AlternativeMember altMb in AlternativeMembers)
    {
      if (altMb.IsVisible == false)
      {
        continue;
      }

      if (altMb.Selection == null)
      {
        availableAlts.Add(altMb);
        continue;
      }

      if (obj == null)
      {
        continue;
      }
      IAttribute? dependentAttrib = obj.GetAttribute(altMb.Selection.AttributeDef.MetaId, AttributeHandling.CheckExisting);
      if (dependentAttrib == null)
      {
        continue;
      }
      if (!dependentAttrib.IsValueSetToAlternative(altMb.Selection))
      {
        continue;
      }
      availableAlts.Add(altMb);
    }
    return availableAlts;
  }

  int IAttributeMember.AttributeDefId => this.AttributeDef.MetaId;

  int IAttributeMember.ObjectDefId => this.ObjectDef.MetaId;

  int? IAttributeMember.ControlAttributeId => this.ControlAttributeDef?.MetaId;

  IObjectDef IAttributeMember.ObjectDef => this.ObjectDef;

  IAttributeDef IAttributeMember.AttributeDef => this.AttributeDef;

  IAttributeDef? IAttributeMember.ControlAttributeDef { get => this.ControlAttributeDef; set => this.ControlAttributeDef = (AttributeDef)value; }

  IList<IAlternativeMember> IAttributeMember.AlternativeMembers => AlternativeMembers.Select(am => (IAlternativeMember)am).ToList();

  IList<IAlternativeMember> IAttributeMember.GetAvailableAlternatives(IObject? obj)
  {
    return this.GetAvailableAlternatives(obj as Object).Select(am => (IAlternativeMember)am).ToList();
  }

  bool IAttributeMember.IsDisabledByControlAttribute(IObject? obj)
  {
    return this.IsDisabledByControlAttribute(obj as Object);
  }

  /// <summary> 
  /// Compares two IAttributeMembers without checking collections 
  /// AlternativeMembers and AlternativeDefs.
  /// </summary> 
  public virtual bool IsEqual(IAttributeMember? am)
  {
    if (am == null) 
    {
      return false;
    }
    if (AttributeMemberId != am.AttributeMemberId)
    {
      return false;
    }
    if ((this.ObjectDef == null) != (am.ObjectDef == null)) { return false; }
    if ((this.ObjectDef != null) && (am.ObjectDef != null)) {
      if ( this.ObjectDef.MetaId != am.ObjectDef.MetaId) { return false; }
    }
    if ((this.AttributeDef == null) != (am.AttributeDef == null)) { return false; }
    if ((this.AttributeDef != null) && (am.AttributeDef != null)) {
      if ( this.AttributeDef.MetaId != am.AttributeDef.MetaId) { return false; }
    }
    if (AttributeOrder != am.AttributeOrder) { return false; }
    if (IsVisible != am.IsVisible) { return false; }
    if (DefaultValue != am.DefaultValue) { return false; }
    if ((this.ControlAttributeDef == null) != (am.ControlAttributeDef == null)) { return false; } 
    if ((this.ControlAttributeDef != null) && (am.ControlAttributeDef != null)) {
      if ( this.ControlAttributeDef.MetaId != am.ControlAttributeDef.MetaId) { return false; }
    }
    return true;
  }

  public virtual int AttributeMemberId { get; set; }

  public virtual short AttributeOrder { get; set; }

  public virtual bool IsVisible { get; set; }

  [NHibernate.Validator.Constraints.Length(Max = 250)]
  public virtual string DefaultValue { get; set; }

  public virtual AttributeDef AttributeDef { get; set; }

  public virtual AttributeDef ControlAttributeDef { get; set; }

  public virtual ObjectDef ObjectDef { get; set; }

  public virtual IList<AlternativeMember> AlternativeMembers { get; set; }

  internal static XDocument MappingXml
  {
    get
    {
      return XDocument.Parse(
@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(AttributeMember).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='AttributeMember'
         table='`AttributeMember`'
         >
    <id name='AttributeMemberId'
        column='`AttributeMemberId`'
        >
      <generator class='sequence'>
        <param name='sequence'>attributememberid_seq</param>
      </generator>
    </id>
    <property name='AttributeOrder'
              column='`AttributeOrder`'
              />
    <property name='IsVisible'
              column='`IsVisible`'
              />
    <property name='DefaultValue'
              column='`DefaultValue`'
              />
    <bag name='AlternativeMembers'
          inverse='true'
          cascade='all-delete-orphan'
          >
      <key column='`AttributeMemberId`' />
      <one-to-many class='AlternativeMember' />
    </bag>
    <many-to-one name='AttributeDef' class='AttributeDef' column='`AttributeDefId`' />
    <many-to-one name='ControlAttributeDef' class='AttributeDef' column='`ControlAttributeId`' />
    <many-to-one name='ObjectDef' class='ObjectDef' column='`ObjectDefId`' />
  </class>
</hibernate-mapping>");
    }
  }
}
