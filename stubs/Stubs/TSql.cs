// Replacement for SQL Server: an ADO.NET provider over Npgsql that rewrites the T-SQL that LINQ to SQL
// writes into PostgreSQL's: [x] becomes "x", and SELECT TOP (n) ... becomes SELECT ... LIMIT n.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace Stubs
{
    public class TSqlFactory : DbProviderFactory
    {
        public static readonly TSqlFactory Instance = new TSqlFactory();

        /// <summary>
        /// Only connections are made here; the other Create methods keep DbProviderFactory's
        /// defaults, which give null, unlike SqlClientFactory.
        /// </summary>
        public override DbConnection CreateConnection() => new TSqlConnection();
    }

    public class TSqlConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();

        public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }
        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
        public override void Open() => Inner.Open();
        public override void Close() => Inner.Close();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new TSqlCommand { Connection = this };
    }

    public class TSqlCommand : DbCommand
    {
        private readonly NpgsqlCommand inner = new NpgsqlCommand();

        public override string CommandText { get; set; }
        /// <summary>
        /// The timeout is stored but never handed to the Npgsql command, so it has no effect,
        /// unlike SqlCommand's.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection => inner.Parameters;
        protected override DbParameter CreateDbParameter() => inner.CreateParameter();
        public override void Cancel() => inner.Cancel();
        /// <summary>
        /// Does nothing, unlike SqlCommand.Prepare, which prepares the statement on the server.
        /// </summary>
        public override void Prepare()
        {
        }

        public override int ExecuteNonQuery() => Translated().ExecuteNonQuery();
        public override object ExecuteScalar() => Translated().ExecuteScalar();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Translated().ExecuteReader(behavior);

        private NpgsqlCommand Translated()
        {
            inner.Connection = ((TSqlConnection)Connection).Inner;
            inner.CommandText = Translate(Regex.Replace(CommandText, @"\[([^\]]*)\]", "\"$1\""));
            return inner;
        }

        // Moves each TOP (n) to a LIMIT n at the end of its own SELECT, which ends at the parenthesis
        // that closes around it or at the end of the text.
        private static string Translate(string sql)
        {
            var top = Regex.Match(sql, @"TOP \(([^)]*)\) ");
            if (!top.Success)
                return sql;
            int end = top.Index + top.Length, depth = 0;
            for (; end < sql.Length && (depth > 0 || sql[end] != ')'); end++)
                depth += sql[end] == '(' ? 1 : sql[end] == ')' ? -1 : 0;
            return Translate(sql.Insert(end, " LIMIT " + top.Groups[1].Value).Remove(top.Index, top.Length));
        }
    }
}
