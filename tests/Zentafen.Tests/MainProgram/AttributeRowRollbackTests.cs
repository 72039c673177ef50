using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.Attributes;
using AttributeExtensions = Zentafen.DataAccess.Entities.AttributeExtensions;
using Object = Zentafen.DataAccess.Entities.Object;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// The object browser's attribute rows (job 6) on a site with a Find class (optional Count,
    /// mandatory Weight): a mandatory number row given text that its mask lets in but that holds
    /// no number.
    /// </summary>
    [Collection("postgres")]
    public class AttributeRowRollbackTests : IClassFixture<MeasuredFindsSite>
    {
        private readonly MeasuredFindsSite _site;

        public AttributeRowRollbackTests(MeasuredFindsSite site)
        {
            _site = site;
        }

        [Fact]
        public void AttributeGrid_ABlankMandatoryWeightIsRefusedAndTheNextEditIsSaved()
        {
            DbaSession.CloseAllSessions();
            var session = DbaSession.CreateNewSession(null, _site.Idf);
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            var find = session.DbFacade.DataDAO.CreateObject(session.DbFacade.Get<IClassDef>(_site.FindId), null, true);
            session.DbFacade.SaveNewEntity(find);
            var items = new List<AttributeBaseItemViewModel>();
            AttributeUtils.AddAttributes(session, find, find.Class.ObjectDef.AttributeMembers.OrderBy(m => m.AttributeOrder), items, null, null, true, false, true);
            var rows = items.OfType<StringAttributeItemViewModel>().ToList();
            var count = rows.Single(r => r.AttributeDef.MetaId == _site.CountId);
            var weight = rows.Single(r => r.AttributeDef.MetaId == _site.WeightId);

            // A space passes the Decimal mask (blank reads as "no value") and the row's empty
            // check, but parses to no number: the mandatory row refuses it and closes its
            // attribute transaction, so the Count edit after it is saved.
            Assert.True(AttributeExtensions.TryStringToDecimal(" "));
            foreach (var (row, text) in new[] { (weight, " "), (count, "12") })
            {
                row.BeginEdit();
                row.Value = text;
                row.EndEdit();
            }
            Assert.True(string.IsNullOrEmpty(weight.Value));

            DbaSession.CloseAllSessions();
            var reread = DbaSession.CreateNewSession(null, _site.Idf);
            Assert.True(reread.ZentafenLogin(_site.UserName, _site.Password));
            Assert.Equal(12, ((Object)reread.DbFacade.GetObjectByPublicId(find.PublicId)).GetIntAttributeValue(_site.CountId, false));
        }
    }
}
