/*
 * Edits one free-text attribute shared by a set of objects. The constructor reads the starting
 * text from the first object's matching attribute. SetText writes a new value to every object
 * inside one read-committed transaction, and updates Text only after all writes have succeeded and
 * just before the commit. A failure is logged, rolled back, passed to the base class's transaction
 * error handler and then rethrown, so Text keeps its old value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.UIBase;

#pragma warning disable CS0618

namespace Zentafen.UIComponents.Components.RTFBox
{
    /// <summary>
    /// The view model for a free text attribute.
    /// </summary>
    public class FreeTextViewModel : BaseViewModel
    {
        private readonly IDbSession _dbSession;

        private readonly IList<IObject> _objects;

        public FreeTextViewModel(
            IDbSession dbSession,
            IList<IObject> objects,
            IAttributeDef attributeDef)
        {
            this._dbSession = dbSession;
            this._objects = objects;
            this.AttributeDef = attributeDef;
            // Only the first object is read. If it has no attribute with the definition's MetaId,
            // Attribute stays null and Text starts empty.
            this.Attribute = objects.First().Attributes.FirstOrDefault(a => a.AttributeDef.MetaId == attributeDef.MetaId);
            if (this.Attribute != null && this.Attribute.FreeTexts.Count > 0)
            {
                this.Text = this.Attribute.FreeTexts[0].Text;
            }
            else
            {
                this.Text = string.Empty;
            }
        }

        /// <summary>
        /// Gets the attribute def.
        /// </summary>
        public IAttributeDef AttributeDef { get; }

        public string Name
        {
            get
            {
                return this.AttributeDef.Label;
            }
        }

        private IAttribute Attribute { get; }

        public string Text { get; set; }

        public void SetText(string newText)
        {
            // When nothing is stored yet, a blank or whitespace-only value is skipped, so no
            // transaction starts and nothing is written. Once stored text exists, blank values are
            // still written to every object.
            if (this.Attribute == null || this.Attribute.FreeTexts.Count == 0)
            {
                if (string.IsNullOrWhiteSpace(newText))
                {
                    return;
                }
            }

            var dbTransaction = this._dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
            try
            {
                // Each object gets the same value under the one transaction, so either all of them
                // change or the rollback undoes all of them.
                foreach (var obj in this._objects)
                {
                    this._dbSession.DbFacade.DataDAO.SetAttributeValue(
                        obj,
                        this.AttributeDef.MetaId,
                        newText,
                        AttributeHandling.Active);
                }

                this.Text = newText;
                dbTransaction.Commit();
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                dbTransaction.Rollback();
                this.HandleDbTransactionException(e, this._dbSession);
                throw;
            }
        }
    }
}
