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
    /// The object browser's attribute rows (job 6) behind 011's AttributeGrid, on a site database.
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

        /// <summary>What the grid's String template lets a row take, as AttributeGrid.IsAllowedByMask decides it.</summary>
        private static bool Takes(StringAttributeItemViewModel row, string text) => row.TextBoxMaskType switch
        {
            TextBoxMaskType.Number => AttributeExtensions.TryStringToInt(text),
            TextBoxMaskType.Decimal => AttributeExtensions.TryStringToDecimal(text),
            _ => true
        };

        [Fact]
        public void AttributeGrid_NumberRowsRefuseLetters_WhatTheyTakeIsSavedEditAfterEdit()
        {
            DbaSession.CloseAllSessions();
            var session = DbaSession.CreateNewSession(null, _site.Idf);
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            var find = session.DbFacade.DataDAO.CreateObject(session.DbFacade.Get<IClassDef>(_site.FindId), null, true);
            session.DbFacade.SaveNewEntity(find);

            // The rows the attribute tab lists for the object (AttributeUtils.AddAttributes).
            var items = new List<AttributeBaseItemViewModel>();
            AttributeUtils.AddAttributes(session, find, find.Class.ObjectDef.AttributeMembers.OrderBy(m => m.AttributeOrder), items, null, null, true, false, true);
            var rows = items.OfType<StringAttributeItemViewModel>().ToList();
            var count = rows.Single(r => r.AttributeDef.MetaId == _site.CountId);
            var weight = rows.Single(r => r.AttributeDef.MetaId == _site.WeightId);
            Assert.Equal((TextBoxMaskType.Number, TextBoxMaskType.Decimal), (count.TextBoxMaskType, weight.TextBoxMaskType));
            Assert.False(Takes(count, "12a"));
            Assert.False(Takes(weight, "heavy"));

            // What the rows take is saved by the grid's row commit (EndEdit), the mandatory Weight
            // first: its attribute transaction is closed, so the next edit goes through too.
            foreach (var (row, text) in new[] { (weight, 2.5.ToString()), (count, "12") })
            {
                Assert.True(Takes(row, text));
                row.BeginEdit();
                row.Value = text;
                row.EndEdit();
            }

            DbaSession.CloseAllSessions();
            var reread = DbaSession.CreateNewSession(null, _site.Idf);
            Assert.True(reread.ZentafenLogin(_site.UserName, _site.Password));
            var stored = (Object)reread.DbFacade.GetObjectByPublicId(find.PublicId);
            Assert.Equal((12, 2.5), (stored.GetIntAttributeValue(_site.CountId, false), stored.GetDecimalAttributeValue(_site.WeightId, false)));
        }
    }
}
