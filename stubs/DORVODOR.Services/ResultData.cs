// Stand-in for the suite's result data: columns, metadata and rows, exported as CSV.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORVODOR.ResultsService;

namespace DORVODOR.CoreData
{
    public interface IResultRow
    {
        void SetValue(string column, string value);
        string GetValue(string column);
    }

    public class ResultData : IResultData, IDisposable
    {
        private readonly List<string> _columns = new List<string>();
        private readonly List<KeyValuePair<string, string>> _metadata = new List<KeyValuePair<string, string>>();
        private readonly List<IResultRow> _rows = new List<IResultRow>();

        public void AddColumn(string name)
        {
            if (!_columns.Contains(name))
                _columns.Add(name);
        }

        public void SetMetadata(string key, string value)
        {
            _metadata.RemoveAll(m => m.Key == key);
            _metadata.Add(new KeyValuePair<string, string>(key, value));
        }

        public IResultRow CreateEmptyRow()
        {
            return new Row();
        }

        public void AddRow(IResultRow row)
        {
            _rows.Add(row);
        }

        public IEnumerable<IResultRow> Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// Rows are kept in memory either way.
        /// </summary>
        public void SwitchToDiskMode(bool diskMode)
        {
        }

        /// <summary>
        /// CSV: a line per metadata key and value, a header of the columns, a line per row.
        /// </summary>
        public void Export(string format, string fileName)
        {
            List<string> lines = _metadata.Select(m => Line(new[] { m.Key, m.Value })).ToList();
            lines.Add(Line(_columns));
            lines.AddRange(_rows.Select(r => Line(_columns.Select(r.GetValue))));
            File.WriteAllLines(fileName, lines);
        }

        public void Dispose()
        {
            _rows.Clear();
        }

        private static string Line(IEnumerable<string> fields)
        {
            return string.Join(",", fields.Select(f => f.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? f : "\"" + f.Replace("\"", "\"\"") + "\""));
        }

        private class Row : IResultRow
        {
            private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

            public void SetValue(string column, string value)
            {
                _values[column] = value;
            }

            public string GetValue(string column)
            {
                return _values.ContainsKey(column) ? _values[column] : "";
            }
        }
    }

    public class ResultDataFactory
    {
        public ResultData GetResultData()
        {
            return new ResultData();
        }
    }
}
