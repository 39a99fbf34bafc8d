/*
 * Runs SQL supplied by a subclass on one connection that comes from the named provider factory and
 * is kept for the repository's lifetime. Each public method picks its SQL and passes it to Execute
 * or Query. Both build their commands in CreateCommand, which opens the connection on first use
 * and binds the entity's public properties as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Transactions;
using Core.Interface;
using Core.Util;

namespace Core.Repository
{
    /// <summary>
    /// 泛型ADO.NET Repository，子類只提供各表的SQL
    /// </summary>
    public abstract class GenericADORepository<T> : IGenericADORepository<T>, IDisposable where T : class, new()
    {
        private DbConnection _connection;

        public GenericADORepository(string pConnectionString, string pProviderName)
        {
            // The connection is only created here; it stays closed until CreateCommand first needs
            // it.
            _connection = DbProviderFactories.GetFactory(pProviderName).CreateConnection();
            _connection.ConnectionString = pConnectionString;
        }

        protected abstract string SelectSQL();
        protected abstract string SelectAnySQL(string pSELECT, string pWHERE, string pORDER);
        protected abstract string InsertSQL();
        protected abstract string DeleteSQL(string pWHERE);
        protected abstract string UpdateSQL(string pSET, string pWHERE);

        public Int32 InsertData(IList<T> pEntities)
        {
            return Execute(InsertSQL(), pEntities);
        }

        public IQueryable<T> SelectData(T pEntity)
        {
            return Query(SelectSQL(), pEntity);
        }

        public IQueryable<T> SelectAnyData(string pSELECT, string pWHERE, string pORDER)
        {
            return Query(SelectAnySQL(pSELECT, pWHERE, pORDER), null);
        }

        public Int32 UpdateData(IQueryable<T> pEntities)
        {
            // ToList turns the query into a list so Execute can run the UPDATE once per row.
            return Execute(UpdateSQL("", ""), pEntities.ToList());
        }

        public Int32 DeleteData(IList<T> pEntities)
        {
            return Execute(DeleteSQL(""), pEntities);
        }

        public Int32 DeleteData(T pEntity)
        {
            // The single entity is wrapped in a one-item list so it goes through the same
            // per-entity Execute loop.
            return Execute(DeleteSQL(""), new List<T> { pEntity });
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        /// <summary>
        /// 每個entity執行一次SQL，返回影響的行數合計
        /// </summary>
        private Int32 Execute(string pSQL, IList<T> pEntities)
        {
            Int32 resultValue = 0;
            foreach (T entity in pEntities)
            {
                using (DbCommand command = CreateCommand(pSQL, entity))
                {
                    // Each entity gets its own command, and the counts add up: two entities that
                    // touch one row each give 2, and an empty list gives 0.
                    resultValue += command.ExecuteNonQuery();
                }
            }
            return resultValue;
        }

        /// <summary>
        /// 查詢結果先讀成List，調用端可修改後再交給UpdateData
        /// </summary>
        private IQueryable<T> Query(string pSQL, T pEntity)
        {
            List<T> entities = new List<T>();
            using (DbCommand command = CreateCommand(pSQL, pEntity))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    entities.Add(EntityUtil.ToEntity<T>(reader));
                }
            }
            // The list is complete and the reader disposed before returning, so callers can still
            // enumerate the rows after the command is gone.
            return entities.AsQueryable();
        }

        /// <summary>
        /// 連線在Repository存續期間共用，並加入目前的TransactionScope
        /// </summary>
        private DbCommand CreateCommand(string pSQL, T pEntity)
        {
            if (_connection.State != ConnectionState.Open)
            {
                _connection.Open();
            }
            if (Transaction.Current != null)
            {
                // This runs for every command, so a command created inside a TransactionScope
                // joins that transaction.
                _connection.EnlistTransaction(Transaction.Current);
            }
            DbCommand command = _connection.CreateCommand();
            command.CommandText = pSQL;
            // SelectAnyData passes null here, so its SQL gets no parameters.
            if (pEntity != null)
            {
                EntityUtil.AddParameters(command, pEntity);
            }
            return command;
        }
    }
}
