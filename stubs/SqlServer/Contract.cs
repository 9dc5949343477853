// Stand-in for SQL Server: the types that the TDS front end (TdsServer) and the T-SQL engine
// (Engine) hand each other. Not SQL Server; see README.
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
    /// <summary>The SQL Server types a result column is sent as.</summary>
    public enum SqlType { Int, BigInt, Bit, Decimal, Float, NVarChar, DateTime }

    public sealed class Column
    {
        public string Name;
        public SqlType Type;
        /// <summary>Digits after the point, for Decimal.</summary>
        public byte Scale;
    }

    /// <summary>
    /// One result set. A cell is DBNull.Value (or null) for NULL, else int, long, bool, decimal,
    /// double, string or DateTime, as the column's Type says.
    /// </summary>
    public sealed class ResultSet
    {
        public List<Column> Columns = new List<Column>();
        public List<object[]> Rows = new List<object[]>();
    }

    /// <summary>
    /// A parameter of a batch or a procedure call. Name keeps its '@'. Value: null when the
    /// client sent DEFAULT, DBNull.Value for NULL, else int, long, bool, decimal, double, string,
    /// DateTime, or a System.Data.DataTable for a table-valued parameter.
    /// </summary>
    public sealed class Parameter
    {
        public string Name;
        public object Value;
    }

    /// <summary>Where the engine sends what a statement produces, in order.</summary>
    public interface IResultSink
    {
        void Rows(ResultSet resultSet);
        /// <summary>Rows touched by an INSERT, UPDATE or DELETE (not sent under SET NOCOUNT ON).</summary>
        void RowCount(int count);
    }

    /// <summary>An error that the client gets as a SqlException.</summary>
    public sealed class SqlError : Exception
    {
        public int Number { get; }
        public SqlError(string message, int number = 50000) : base(message) { Number = number; }
    }
}
