/*
 * Edits a stored object's string attribute through the grid's cell view model and checks the
 * commit in a second session. The object is created and saved in one transaction, and the cell
 * reads it through a getter lambda. A fresh session then reloads it by public id, so the value
 * checked comes from the database.
 */
using Xunit;
using Zentafen.Db.Common;
using Zentafen.Tests.NHibernate;
using Zentafen.UIComponents.Components.DynamicDataGrid;

namespace Zentafen.Tests.UIComponents;

[Collection("postgres")]
public class DynamicAttributeCommitTests : IClassFixture<ModelDatabase>
{
    private readonly ModelDatabase _db;

    public DynamicAttributeCommitTests(ModelDatabase db) => _db = db;

    [Fact]
    public void EditedCell_IsCommittedToTheObjectsAttribute()
    {
        // Declared outside both sessions so the second one can find the object.
        int publicId;
        var session = _db.Open();
        try
        {
            Assert.True(session.ZentafenLogin("bo", "bopass"));
            var facade = session.DbFacade;
            IObject obj;
            using (var tx = facade.BeginTransaction())
            {
                obj = facade.DataDAO.CreateObject(facade.Get<IClassDef>(_db.Find.MetaId), null, true, true);
                facade.DataDAO.SetAttributeValue(obj, _db.Material.MetaId, "Flint", AttributeHandling.Replace);
                facade.SaveNewEntity(obj);
                tx.Commit();
                // Read after the commit, once the object is saved.
                publicId = obj.PublicId;
            }
            var attribute = obj.GetAttribute(_db.Material.MetaId, AttributeHandling.ReturnNull);
            // The getter lambda supplies what StaticValue shows: the attribute's current string
            // value.
            var cell = new DynamicAttributeViewModel(session, (o, t) => obj.GetStringAttributeValue(_db.Material.MetaId, true), obj,
                attribute.AttributeDef, attribute, false);
            Assert.Equal("Flint", cell.StaticValue);
            ((StringAttributeViewModel)cell.EditingViewModel).Value = "Chert";
            cell.CommitChanges();
            Assert.Equal("Chert", cell.StaticValue);
        }
        finally
        {
            session.Close();
        }

        // A new session, so the read below is not served by the first session's object.
        session = _db.Open();
        try
        {
            Assert.True(session.ZentafenLogin("bo", "bopass"));
            Assert.Equal("Chert", session.DbFacade.GetObjectByPublicId(publicId).GetStringAttributeValue(_db.Material.MetaId, false));
        }
        finally
        {
            session.Close();
        }
    }
}
