/*
 * Averages one numeric column for each distinct value of another column in a results table.
 * DispatchFromConfig must run first, because it stores the two column names that SummarizeData
 * reads. The summary holds the grouping column and a "Mean <column>" column, with one row per
 * group.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DORVODOR.ConfigService;
using DORVODOR.CoreData;
using DORVODOR.CoreLib;
using DORVODOR.NetExceptions;
using DORVODOR.ResultsService;

namespace DORVODOR.Examples
{
    /// <summary>
    /// The mean of one column ("column") for each value of another ("by"), such as a marginer's.
    /// </summary>
    public class MeanSummarizer : ISummarizer, IDispatcher
    {
        private string _column;
        private string _by;

        /// <summary>
        /// expected_interface is ignored; both keys are read on every dispatch and overwrite the
        /// earlier names.
        /// </summary>
        public object DispatchFromConfig(IConfig cfg, string expected_interface)
        {
            _column = cfg.GetValue("column");
            _by = cfg.GetValue("by");
            return this;
        }

        public IResultData SummarizeData(IResultData data)
        {
            ResultData summary = new ResultData();
            string mean = "Mean " + _column;
            summary.AddColumn(_by);
            summary.AddColumn(mean);
            // The input must be a ResultData; groups come out in the order their key first
            // appears.
            foreach (IGrouping<string, IResultRow> rows in ((ResultData)data).Rows.GroupBy(r => r.GetValue(_by)))
            {
                List<double> values = new List<double>();
                foreach (IResultRow row in rows)
                {
                    double value;
                    // Values are parsed in the invariant culture, so rows "1" and "2.5" in one
                    // group give a mean of 1.75; one non-number anywhere throws.
                    if (!double.TryParse(row.GetValue(_column), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        throw new DORVODORResultsException(string.Format("Column {0} is not a number in every row.", _column));
                    values.Add(value);
                }
                IResultRow summarized = summary.CreateEmptyRow();
                summarized.SetValue(_by, rows.Key);
                summarized.SetValue(mean, values.Average().ToString(CultureInfo.InvariantCulture));
                summary.AddRow(summarized);
            }
            return summary;
        }
    }
}
