// Stand-in for the core library's enumerable that crosses COM and remoting boundaries.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DORVODOR.CoreLib
{
    public interface IInteropEnumerable : IEnumerable
    {
        int Count();
        void Reset();
        object Next();
        bool ContainsString(string value);
    }

    [Serializable]
    public class InteropEnumerable : IInteropEnumerable
    {
        private readonly List<object> _items;
        private int _position;

        public InteropEnumerable()
        {
            _items = new List<object>();
        }

        public InteropEnumerable(IEnumerable items)
        {
            _items = new List<object>();
            foreach (object item in items)
                _items.Add(item);
        }

        public int Count()
        {
            return _items.Count;
        }

        public void Reset()
        {
            _position = 0;
        }

        /// <summary>
        /// The item after the last one handed out, or null past the end.
        /// </summary>
        public object Next()
        {
            return _position < _items.Count ? _items[_position++] : null;
        }

        public bool ContainsString(string value)
        {
            return _items.Contains(value);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public static class ProductGlobalVariables
    {
        public const string DORVODOR_NAME = "DORVODOR";
    }
}
