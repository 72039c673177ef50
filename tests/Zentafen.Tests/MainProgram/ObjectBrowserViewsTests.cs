using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.DataAccess.Entities;
using AttributeExtensions = Zentafen.DataAccess.Entities.AttributeExtensions;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.Attributes;
using Zentafen.Tests.Infrastructure;
using Zentafen.UIBase;
using Object = Zentafen.DataAccess.Entities.Object;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// A site made from the shipped template, with a Find class holding an optional Count
    /// (integer) and a mandatory Weight (decimal), added as the meta model editor (003) does.
    /// </summary>
    public class MeasuredFindsSite : TemplateSite
    {
        public MeasuredFindsSite()
        {
            var session = Zentafen.Common.DbSession.CreateNewSession(new Zentafen.Tests.NHibernate.Messages(), Idf);
            Assert.True(session.ZentafenLogin(UserName, Password));
            var facade = session.DbFacade;
            var meta = facade.MetaDAO;
            using (var tx = facade.BeginTransaction())
            {
                var find = meta.CreateClassDef("Find", "F", facade.ListEntitiesOfIType<IClassDef>().First().InfoGroupDef, null);
                var count = meta.CreateAttributeDef("Count", "Count", null);
                count.ZentafenDataType = ZentafenDataType.Integer;
                count.NotNull = false;
                find.ObjectDef.ConnectAttributeDef(count, true);
                var weight = meta.CreateAttributeDef("Weight", "Weight", null);
                weight.ZentafenDataType = ZentafenDataType.Decimal;
                find.ObjectDef.ConnectAttributeDef(weight, true);
                tx.Commit();
                (FindId, CountId, WeightId) = (find.MetaId, count.MetaId, weight.MetaId);
            }
            session.Close(true);
        }

        public int FindId { get; }
        public int CountId { get; }
        public int WeightId { get; }
    }

    /// <summary>
    /// The object browser's attribute rows behind 011's AttributeGrid, on a site database.
    /// The grid itself is WPF: its String template takes typed or pasted text only when the row's
    /// TextBoxMaskType allows it (AttributeGrid.IsAllowedByMask, over 016's
    /// AttributeExtensions.TryStringToInt/TryStringToDecimal); the rows and those checks load here.
    /// </summary>
    [Collection("postgres")]
    public class ObjectBrowserViewsTests : IClassFixture<MeasuredFindsSite>
    {
        private readonly MeasuredFindsSite _site;

        public ObjectBrowserViewsTests(MeasuredFindsSite site)
        {
            _site = site;
        }

        /// <summary>A new Find object and the Count and Weight rows the attribute tab lists for it (AttributeUtils.AddAttributes).</summary>
        private (Object find, StringAttributeItemViewModel count, StringAttributeItemViewModel weight) NewFindRows()
        {
            DbaSession.CloseAllSessions();
            var session = DbaSession.CreateNewSession(null, _site.Idf);
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            var find = (Object)session.DbFacade.DataDAO.CreateObject(session.DbFacade.Get<IClassDef>(_site.FindId), null, true);
            session.DbFacade.SaveNewEntity(find);
            var items = new List<AttributeBaseItemViewModel>();
            AttributeUtils.AddAttributes(session, find, find.Class.ObjectDef.AttributeMembers.OrderBy(m => m.AttributeOrder), items, null, null, true, false, true);
            var rows = items.OfType<StringAttributeItemViewModel>().ToList();
            return (find, rows.Single(r => r.AttributeDef.MetaId == _site.CountId), rows.Single(r => r.AttributeDef.MetaId == _site.WeightId));
        }

        /// <summary>Edits the rows as the grid's row commit does (EndEdit), then reads the object back in a new session.</summary>
        private Object EditAndReread(Object find, params (StringAttributeItemViewModel row, string text)[] edits)
        {
            foreach (var (row, text) in edits)
            {
                row.BeginEdit();
                row.Value = text;
                row.EndEdit();
            }
            DbaSession.CloseAllSessions();
            var reread = DbaSession.CreateNewSession(null, _site.Idf);
            Assert.True(reread.ZentafenLogin(_site.UserName, _site.Password));
            return (Object)reread.DbFacade.GetObjectByPublicId(find.PublicId);
        }

        [Fact]
        public void AttributeGrid_NumberRowsRefuseLetters_WhatTheyTakeIsSavedEditAfterEdit()
        {
            var (find, count, weight) = NewFindRows();
            // The rows carry the masks the grid's String template checks typed text against
            // (016's TryStringToInt/TryStringToDecimal), which refuse letters.
            Assert.Equal((TextBoxMaskType.Number, TextBoxMaskType.Decimal), (count.TextBoxMaskType, weight.TextBoxMaskType));
            Assert.False(AttributeExtensions.TryStringToInt("12a"));
            Assert.False(AttributeExtensions.TryStringToDecimal("heavy"));

            // The mandatory Weight first: its attribute transaction is closed, so the next edit goes through too.
            var stored = EditAndReread(find, (weight, 2.5.ToString()), (count, "12"));
            Assert.Equal((12, 2.5), (stored.GetIntAttributeValue(_site.CountId, false), stored.GetDecimalAttributeValue(_site.WeightId, false)));
        }

        [Fact]
        public void AttributeGrid_ABlankMandatoryWeightIsRefusedAndTheNextEditIsSaved()
        {
            var (find, count, weight) = NewFindRows();
            // A space passes the Decimal mask (blank reads as "no value") and the row's empty
            // check, but parses to no number: the mandatory row refuses it and closes its
            // attribute transaction, so the Count edit after it is saved.
            Assert.True(AttributeExtensions.TryStringToDecimal(" "));
            var stored = EditAndReread(find, (weight, " "), (count, "12"));
            Assert.True(string.IsNullOrEmpty(weight.Value));
            Assert.Equal(12, stored.GetIntAttributeValue(_site.CountId, false));
        }

        [Fact]
        public void SubclassRow_ACancelledEdit_KeepsTheStoredSubclass()
        {
            // The attribute tab's subclass row (SubClassItemViewModel) on a stored Posthole find:
            // the grid's cancel (Escape) puts the row back to the object's subclass.
            DbaSession.CloseAllSessions();
            var session = DbaSession.CreateNewSession(null, _site.Idf);
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            using (var tx = session.DbFacade.BeginTransaction())
            {
                session.DbFacade.SaveNewEntity(session.DbFacade.MetaDAO.CreateSubClassDef("Posthole", "PH", session.DbFacade.Get<IClassDef>(_site.FindId), null));
                tx.Commit();
            }
            DbaSession.CloseAllSessions();
            session = DbaSession.CreateNewSession(null, _site.Idf);
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            var posthole = session.DbFacade.Get<IClassDef>(_site.FindId).SubClassDefs.Single();
            posthole.ObjectDef.IsVisible = true; // as 003's Visible property sets it
            var find = (Object)session.DbFacade.DataDAO.CreateObject(posthole.Class, posthole, true);
            session.DbFacade.SaveNewEntity(find);

            var row = new SubClassItemViewModel(session, find);
            row.BeginEdit();
            row.CancelEdit();

            DbaSession.CloseAllSessions();
            var reread = DbaSession.CreateNewSession(null, _site.Idf);
            Assert.True(reread.ZentafenLogin(_site.UserName, _site.Password));
            Assert.Equal(posthole.MetaId, reread.DbFacade.GetObjectByPublicId(find.PublicId).SubClass?.MetaId);
            Assert.Equal("Posthole", row.Value);
        }
    }
}
