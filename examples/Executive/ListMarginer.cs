using DORVODOR.ConfigService;
using DORVODOR.CoreLib;

namespace DORVODOR.Examples
{
    /// <summary>
    /// Steps one column through a list of values, a pass of the test plan per value. Its
    /// Parameters/Marginer config names the column ("marginer") and its comma-separated "values".
    /// </summary>
    public class ListMarginer : IMarginer, IDispatcher
    {
        private const string MARGIN_PARAMETERS = "MarginParameters";

        private string _column;
        private string[] _values;
        private int _current = -1;

        public object DispatchFromConfig(IConfig cfg, string expected_interface)
        {
            IConfig marginer = cfg.GetSubConfig("Marginer");
            _column = marginer.GetValue("marginer");
            _values = marginer.GetValue("values").Split(',');
            return this;
        }

        public bool GetNext()
        {
            _current++;
            return _current < _values.Length;
        }

        public void Finish()
        {
        }

        public string GetValue(string parameter)
        {
            return parameter == MARGIN_PARAMETERS ? _column : _values[_current];
        }

        public IInteropEnumerable GetColumns()
        {
            return new InteropEnumerable(new[] { _column });
        }

        public IInteropEnumerable GetMetadataKeys()
        {
            return new InteropEnumerable(new[] { MARGIN_PARAMETERS });
        }
    }
}
