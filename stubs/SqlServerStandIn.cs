// Stand-in for SQL Server, which cannot run on these machines: an ADO.NET provider that hands the work
// on to SQLite, rewriting only the SQL Server forms the repository writes, and honouring System.Transactions.
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Transactions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class SqlServerStandInFactory : DbProviderFactory
    {
        public static readonly SqlServerStandInFactory Instance = new SqlServerStandInFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlServerStandInConnection();
        }
    }

    public class SqlServerStandInConnection : SqliteConnection, IEnlistmentNotification
    {
        private Transaction _enlisted;

        // SQL Server enlists in the ambient transaction: a local SQLite transaction follows its outcome
        public override void EnlistTransaction(Transaction pTransaction)
        {
            if (pTransaction == null || pTransaction == _enlisted)
            {
                return;
            }
            _enlisted = pTransaction;
            BeginTransaction();
            pTransaction.EnlistVolatile(this, EnlistmentOptions.None);
        }

        public override SqliteCommand CreateCommand()
        {
            return new SqlServerStandInCommand { Connection = this, Transaction = Transaction };
        }

        public void Prepare(PreparingEnlistment pPreparingEnlistment)
        {
            pPreparingEnlistment.Prepared();
        }

        public void Commit(Enlistment pEnlistment)
        {
            Transaction.Commit();
            End(pEnlistment);
        }

        public void Rollback(Enlistment pEnlistment)
        {
            Transaction.Rollback();
            End(pEnlistment);
        }

        public void InDoubt(Enlistment pEnlistment)
        {
            Rollback(pEnlistment);
        }

        private void End(Enlistment pEnlistment)
        {
            _enlisted = null;
            pEnlistment.Done();
        }
    }

    public class SqlServerStandInCommand : SqliteCommand
    {
        // SQL Server's TOP 100 PERCENT, DELETE A FROM t A and UPDATE A SET ... FROM t A in SQLite's form
        public override string CommandText
        {
            get { return base.CommandText; }
            set
            {
                // Reading CommandText back gives the rewritten text, whereas SqlCommand returns
                // the text exactly as set.
                string sql = Regex.Replace(value ?? "", @"TOP 100 PERCENT\s+", "");
                sql = Regex.Replace(sql, @"DELETE\s+(\w+)\s+FROM\s+(\w+)\s+\1\b", "DELETE FROM $2 AS $1");
                base.CommandText = Regex.Replace(sql, @"UPDATE\s+(\w+)\s+SET\b(.*?)\bFROM\s+(\w+)\s+\1\b", "UPDATE $3 AS $1 SET$2", RegexOptions.Singleline);
            }
        }
    }
}
