using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;
using Zentafen.Tests.DataAccess;
using Zentafen.UIBase.Commands;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Components.RTFBox;
using QueryAttributeItemViewModel = Zentafen.IntrasisApp.Dialogs.ViewModels.AttributeItemViewModel;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// The object browser's relations and free text, the table window's multi-edit and the query
    /// dialog's simple rows (jobs 6, 7 and 13) on a site database, through the view models of 011
    /// and 031 that load without WPF. The table window itself (its Table and rows), the query and
    /// create-object dialogs' view models and the print classes hold WPF types and do not load here.
    /// </summary>
    [Collection("postgres")]
    public class ObjectTableJobsTests : IClassFixture<DataAccessSite>
    {
        private readonly DataAccessSite _site;

        public ObjectTableJobsTests(DataAccessSite site)
        {
            _site = site;
        }

        [Fact]
        public void ObjectBrowser_RelationFromTheNewRelationRow_IsSavedAndListedOnBothObjects()
        {
            var session = _site.Open("anna", "secret");
            var facade = session.DbFacade;
            var whole = DataAccessTests.MakeFind(session, "antler");
            var part = facade.DataDAO.CreateObject(facade.Get<IClassDef>(10), null, true);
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
            var session = _site.Open("anna", "secret");
            var notes = session.DbFacade.Get<IAttributeDef>(16);
            var find = DataAccessTests.MakeFind(session, "charcoal");

            // The text tab's editor (RTFBoxViewModel) shows and saves its selected free text through FreeTextViewModel.
            var freeText = new FreeTextViewModel(session, new List<IObject> { find }, notes);
            Assert.Equal("found under the floor", freeText.Text);
            freeText.SetText(rtf);

            var reread = _site.Open("bo", "pw");
            Assert.Equal(rtf, new FreeTextViewModel(reread, new List<IObject> { reread.DbFacade.GetObjectByPublicId(find.PublicId) }, notes).Text);
        }

        [Fact]
        public void TableWindow_MultiEdit_StartsBlankAndSetsTheValueInEverySelectedRow()
        {
            var session = _site.Open("anna", "secret");
            var finds = new[] { DataAccessTests.MakeFind(session, "bone"), DataAccessTests.MakeFind(session, "shell") };
            var material = session.DbFacade.Get<IAttributeDef>(11);
            // The Material cells of the selected rows, as the table's rows build them (DynamicFactory).
            var cells = finds.Select(f => (DynamicAttributeViewModel)DynamicFactory.Instance.CreateDynamicAttributeViewModel(session,
                (o, t) => ((IObject)o).GetStringAttributeValue(11, true), f, material, f.GetAttribute(11, AttributeHandling.GetStored))).ToList();

            var dialog = new MultiEditValuesDialogViewModel("Material", session, cells[0], cells);
            var editor = (StringAttributeViewModel)dialog.EditingViewModel;
            Assert.Equal(string.Empty, editor.Value);
            editor.Value = "slate";
            // Ok, once the change is confirmed.
            DynamicEditAttributeBaseViewModel.CommitMultiChanges(dialog, session, cells, editor.Value);

            var reread = _site.Open().DbFacade;
            Assert.All(finds, f => Assert.Equal("slate", reread.GetObjectByPublicId(f.PublicId).GetStringAttributeValue(11, false)));
            Assert.All(cells, c => Assert.Equal("slate", c.StaticValue));
        }

        [Fact]
        public void Query_SimpleRows_FromTheTypedValueAndFromTheCheckedValues_WithTheChosenOperator()
        {
            var session = _site.Open("anna", "secret");
            var find = session.DbFacade.Get<IClassDef>(10);
            var material = new QueryAttributeItemViewModel(session.DbFacade.Get<IAttributeDef>(11));
            var listed = new[] { new ValueItemViewModel("bone") { IsChecked = true }, new ValueItemViewModel("tin"), new ValueItemViewModel("antler") { IsChecked = true } };

            // AddAction: the checked values, else the typed one; the operator list's index is the QueryExpression.
            var typedRow = new ExpressionRowItemViewModel(find, material, new List<ValueItemViewModel> { new("flint") }, (QueryExpression)0);
            var checkedRow = new ExpressionRowItemViewModel(find, material, listed.Where(v => v.IsChecked).ToList(), (QueryExpression)1) { LastRow = true };

            Assert.Equal("[_CA_11] = \"flint\"", typedRow.BuildQuery(QuoteMode.SquareBrackets, QueryTarget.FromDb, FieldFormat.ExternalFormat));
            Assert.Equal("[_CA_11] <> \"bone\" OR [_CA_11] <> \"antler\"", checkedRow.BuildQuery(QuoteMode.SquareBrackets, QueryTarget.FromDb, FieldFormat.ExternalFormat));
            // The rows shown in the list: each but the last joined to the next by OR.
            Assert.EndsWith("Material = \"flint\" OR", typedRow.Text);
            Assert.EndsWith("Material <> \"bone\" OR Material <> \"antler\"", checkedRow.Text);
        }
    }
}
