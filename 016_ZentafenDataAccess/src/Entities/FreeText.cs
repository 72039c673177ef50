using System;
using System.Diagnostics;
using System.Data;
using Npgsql;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Properties;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// Класът описва текстова стойност на атрибут от обекта.
    /// </summary>
    public class FreeText : Base, IFreeText
    {
        private DbCache DbCache { get; }

        /// <summary>
        /// Създава нов запис в базата данни.
        /// </summary>
        /// <param name="dbFacade"></param>
        public FreeText(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        /// <summary>
        /// Външен ключ, който сочи към Атрибута на обекта, към който се отнася.
        /// </summary>
        public int AttributeId { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _text;

        /// <summary>
        /// Текстова стойност на атрибута.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                // An unchanged value leaves the dirty state as it is, so assigning the same text
                // never triggers an update.
                if (_text == value)
                {
                    return;
                }
                _text = value;
                // Only a clean entity becomes Changed; a New entity stays New so it is still
                // inserted rather than updated.
                if (_dirtyState == DirtyState.Clean)
                {
                    _dirtyState = DirtyState.Changed;
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Attribute _attribute;

        /// <summary>
        /// Дава достъп до атрибута от който се нуждаем. 
        /// Движи се с DB кешинг.
        /// </summary>
        public Attribute Attribute
        {
            get
            {
                if (_attribute == null)
                {
                    // A missing attribute leaves the field null, so the cache is asked again on
                    // the next read.
                    _attribute = DbCache.GetAttribute(AttributeId);
                }
                return _attribute;
            }
            internal set
            {
                _attribute = value;
            }
        }

        /// <summary>
        /// Връща дали са създадени кейш обекти на атрибута.
        /// </summary>
        public bool HaveAttributeItem
        {
            // Reads the field directly, so checking it never triggers a cache lookup.
            get { return _attribute != null; }
        }

        IAttribute IFreeText.Attribute
        {
            get { return Attribute; }
            // Any IAttribute that is not an Attribute is stored as null.
            set { Attribute = value as Attribute; }
        }

        internal override object PrimaryKey
        {
            // The attribute id doubles as the primary key, so at most one FreeText row exists per
            // attribute.
            get { return AttributeId; }
            set
            {
                AttributeId = (int)value;
                SignalReceivedKey(AttributeId, this);
            }
        }

        internal override int SaveOrderNo { get { return 2; } }
        /// <summary>
        /// Free text is deleted before entities with order 1, such as events and geo objects.
        /// </summary>
        internal override int DeleteOrderNo { get { return 0; } }

        /// <summary>
        /// Създава SQL команда за добавяне на един запис в базата данни.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            var insertCmd = connection.CreateDbCommand(Resources.InsertIntoFreeText);
            insertCmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, AttributeId));
            // A null text is stored as an empty string, so a read back returns "" rather than
            // null.
            insertCmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.String, Text ?? ""));
            return insertCmd;
        }

        /// <summary>
        /// Създава SQL команда за обновяване на един запис в базата данни.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            var updateCmd = connection.CreateDbCommand(Resources.UpdateFreeText);
            updateCmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.String, Text ?? ""));
            updateCmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, AttributeId));
            return updateCmd;
        }

        /// <summary>
        /// Създава SQL команда за изтриване на един запис в базата данни.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var deleteCmd = connection.CreateDbCommand("DELETE FROM \"FreeText\" WHERE \"AttributeId\" = @p1;");
            deleteCmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, AttributeId));
            return deleteCmd;
        }

        /// <summary>
        /// Обхожда капсулираните обекти в кеша, за да зареди в обекта нужните (tree traversal).
        /// </summary>
        internal override void Hydrate()
        {
            if (_attribute == null)
            {
                _attribute = DbCache.GetAttribute(AttributeId);
            }
        }


        /// <summary>
        /// Синхронизира кеширания обект в DbCache, със записания в БД след инсоерт. Позволява автогененерани ключове.
        /// </summary>
        /// <param name="baseObj"></param>
        public override void UpdateBaseObject(Base baseObj)
        {
        }

        /// <summary>
        /// Дали съдържа първичен ключ.
        /// </summary>
        public override bool HavePrimaryKey
        {
            get { return AttributeId > 0; }
        }
    }
}
