using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;
using Zentafen.Common;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;
using Zentafen.Tests.Infrastructure;
using Zentafen.UIBase.Commands;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Components.RTFBox;
using QueryAttributeItemViewModel = Zentafen.IntrasisApp.Dialogs.ViewModels.AttributeItemViewModel;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// A site made from the shipped template, with a Find class (a text and a free-text
    /// attribute) whose objects may be part of one another, added as the meta model editor does.
    /// </summary>
    public class FindsSite : TemplateSite
    {
        public FindsSite()
        {
            // As DatabaseAdmin (003) edits the meta model.
            var session = Zentafen.Common.DbSession.CreateNewSession(new Zentafen.Tests.NHibernate.Messages(), Idf);
            Assert.True(session.ZentafenLogin(UserName, Password));
            var facade = session.DbFacade;
            var meta = facade.MetaDAO;
            using (var tx = facade.BeginTransaction())
            {
                var find = meta.CreateClassDef("Find", "F", facade.ListEntitiesOfIType<IClassDef>().First().InfoGroupDef, null);
                var material = meta.CreateAttributeDef("Material", "Material", null);
                material.ZentafenDataType = ZentafenDataType.String;
                find.ObjectDef.ConnectAttributeDef(material, true);
                var notes = meta.CreateAttributeDef("Notes", "Notes", null);
                notes.ZentafenDataType = ZentafenDataType.Text;
                find.ObjectDef.ConnectAttributeDef(notes, true);
                var partOf = meta.CreateRelationDef(meta.CreateRelationTypeDef("Stratigraphy", "Strat", null), "Part of", "is part of", "has part", null);
                meta.CreateRelationRule(partOf, find, find);
                tx.Commit();
                (FindId, MaterialId, NotesId) = (find.MetaId, material.MetaId, notes.MetaId);
            }
            session.Close(true);
        }

        public int FindId { get; }
        public int MaterialId { get; }
        public int NotesId { get; }

        /// <summary>A new session on the site, logged in as its administrator.</summary>
        public DbaSession Open()
        {
            DbaSession.CloseAllSessions();
            var session = DbaSession.CreateNewSession(null, Idf);
            Assert.True(session.ZentafenLogin(UserName, Password));
            return session;
        }

        /// <summary>A saved Find with its material and notes.</summary>
        public IObject MakeFind(DbaSession session, string material)
        {
            var dao = session.DbFacade.DataDAO;
            var find = dao.CreateObject(session.DbFacade.Get<IClassDef>(FindId), null, true);
            dao.SetAttributeValue(find, MaterialId, material, AttributeHandling.CreateIfNotExisting);
            dao.SetAttributeValue(find, NotesId, "found under the floor", AttributeHandling.CreateIfNotExisting);
            session.DbFacade.SaveNewEntity(find);
            return find;
        }
    }

    /// <summary>
    /// The object browser's relations and free text, the table window's multi-edit and the query
    /// dialog's simple rows on a site database, through the view models of 011
    /// and 031 that load without WPF. The table window itself (its Table and rows), the query and
    /// create-object dialogs' view models and the print classes hold WPF types and do not load here.
    /// </summary>
    [Collection("postgres")]
    public class ObjectTableJobsTests : IClassFixture<FindsSite>
    {
        private readonly FindsSite _site;

        public ObjectTableJobsTests(FindsSite site)
        {
            _site = site;
        }

        [Fact]
        public void ObjectBrowser_RelationFromTheNewRelationRow_IsSavedAndListedOnBothObjects()
        {
            var session = _site.Open();
            var facade = session.DbFacade;
            var whole = _site.MakeFind(session, "antler");
            var part = facade.DataDAO.CreateObject(facade.Get<IClassDef>(_site.FindId), null, true);
            facade.SaveNewEntity(part);

            // The relations tab's add row of the part: both texts of the Find-Find rule are offered.
            var row = new NewRelationItemViewModel(session, new RelayCommand(_ => { }), part, null);
            Assert.Equal(new[] { "has part", "is part of" }, row.RelationOptions.Select(o => o.Name));
            row.SelectedRelation = row.RelationOptions.Single(o => o.Name == "is part of");
            row.Id = whole.PublicId.ToString();

            // AddAction for the typed id: the rule is checked, then the relation saved in its own transaction.
            var relateObject = facade.GetObjectByPublicId(int.Parse(row.Id));
            var selection = row.SelectedRelation;
            Assert.True(UtilFunctions.ValidateRelations(ref selection, session, part.Class, relateObject.Class));
            var transaction = facade.BeginTransaction(IsolationLevel.ReadCommitted);
            facade.SaveNewEntity(facade.DataDAO.CreateObjectRelation(part, relateObject, selection, "Object browser"));
            transaction.Commit();

            // RefreshRelations lists an object's Parent rows with the child text and its Children with the parent text.
            var reread = _site.Open().DbFacade;
            var partRelation = reread.GetObjectByPublicId(part.PublicId).Children.Single();
            Assert.Equal((whole.PublicId, "is part of"), (partRelation.Child.PublicId, partRelation.Meta.ParentText));
            Assert.Contains(reread.GetObjectByPublicId(whole.PublicId).Parent, r => r.Parent.PublicId == part.PublicId);
        }

        [Fact]
        public void ObjectBrowser_FreeText_ReplacesTheStoredTextAndIsReadBack()
        {
            const string rtf = @"{\rtf1\ansi Layer of \b ash\b0 under the hearth.\par}";
            var session = _site.Open();
            var notes = session.DbFacade.Get<IAttributeDef>(_site.NotesId);
            var find = _site.MakeFind(session, "charcoal");

            // The text tab's editor (RTFBoxViewModel) shows and saves its selected free text through FreeTextViewModel.
            var freeText = new FreeTextViewModel(session, new List<IObject> { find }, notes);
            Assert.Equal("found under the floor", freeText.Text);
            freeText.SetText(rtf);

            var reread = _site.Open();
            Assert.Equal(rtf, new FreeTextViewModel(reread, new List<IObject> { reread.DbFacade.GetObjectByPublicId(find.PublicId) }, notes).Text);
        }

        [Fact]
        public void TableWindow_MultiEdit_StartsBlankAndSetsTheValueInEverySelectedRow()
        {
            var session = _site.Open();
            var finds = new[] { _site.MakeFind(session, "bone"), _site.MakeFind(session, "shell") };
            var material = session.DbFacade.Get<IAttributeDef>(_site.MaterialId);
            // The Material cells of the selected rows, as the table's rows build them (DynamicFactory).
            var cells = finds.Select(f => (DynamicAttributeViewModel)DynamicFactory.Instance.CreateDynamicAttributeViewModel(session,
                (o, t) => ((IObject)o).GetStringAttributeValue(_site.MaterialId, true), f, material, f.GetAttribute(_site.MaterialId, AttributeHandling.GetStored))).ToList();

            var dialog = new MultiEditValuesDialogViewModel("Material", session, cells[0], cells);
            var editor = (StringAttributeViewModel)dialog.EditingViewModel;
            Assert.Equal(string.Empty, editor.Value);
            editor.Value = "slate";
            // Ok, once the change is confirmed.
            DynamicEditAttributeBaseViewModel.CommitMultiChanges(dialog, session, cells, editor.Value);

            var reread = _site.Open().DbFacade;
            Assert.All(finds, f => Assert.Equal("slate", reread.GetObjectByPublicId(f.PublicId).GetStringAttributeValue(_site.MaterialId, false)));
            Assert.All(cells, c => Assert.Equal("slate", c.StaticValue));
        }

        [Fact]
        public void Query_SimpleRows_FromTheTypedValueAndFromTheCheckedValues_WithTheChosenOperator()
        {
            var session = _site.Open();
            var find = session.DbFacade.Get<IClassDef>(_site.FindId);
            var material = new QueryAttributeItemViewModel(session.DbFacade.Get<IAttributeDef>(_site.MaterialId));
            var listed = new[] { new ValueItemViewModel("bone") { IsChecked = true }, new ValueItemViewModel("tin"), new ValueItemViewModel("antler") { IsChecked = true } };

            // AddAction: the checked values, else the typed one; the operator list's index is the QueryExpression.
            var typedRow = new ExpressionRowItemViewModel(find, material, new List<ValueItemViewModel> { new("flint") }, QueryExpression.IsSameAs);
            var checkedRow = new ExpressionRowItemViewModel(find, material, listed.Where(v => v.IsChecked).ToList(), QueryExpression.IsNotSameAs) { LastRow = true };

            Assert.Equal($"[_CA_{_site.MaterialId}] = \"flint\"", typedRow.BuildQuery(QuoteMode.SquareBrackets, QueryTarget.FromDb, FieldFormat.ExternalFormat));
            Assert.Equal($"[_CA_{_site.MaterialId}] <> \"bone\" OR [_CA_{_site.MaterialId}] <> \"antler\"", checkedRow.BuildQuery(QuoteMode.SquareBrackets, QueryTarget.FromDb, FieldFormat.ExternalFormat));
            // The rows shown in the list: each but the last joined to the next by OR.
            Assert.EndsWith("Material = \"flint\" OR", typedRow.Text);
            Assert.EndsWith("Material <> \"bone\" OR Material <> \"antler\"", checkedRow.Text);
        }
    }
}
