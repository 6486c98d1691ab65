using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Obrotro.Console.CommonControls.JavaScriptInterop
{
    /// <summary>
    /// Wraps a script array object and reads its elements by index through property lookups.
    /// </summary>
    public sealed class JSArray : JSObjectBase, IEnumerable<object>
    {
        public JSArray(object javaScriptObject)
            : base(javaScriptObject)
        {
        }

        public object this[int index]
        {
            get
            {
                // Script arrays expose elements as properties named by their index, so the index
                // is formatted with the invariant culture to give plain digits.
                return ReadProperty<object>(index.ToString(CultureInfo.InvariantCulture));
            }
        }

        public int Length
        {
            get
            {
                // The length is read from the script object on every call, never cached here.
                return ReadProperty<int>("length");
            }
        }

        /// <summary>
        /// Implementation of the generic IEnumerator that enumerates over the elements of this array.
        /// </summary>
        /// <returns>enumerator instance.</returns>
        public IEnumerator<object> GetEnumerator()
        {
            return new JSArrayEnumerator(this);
        }

        /// <summary>
        /// Implementation of the IEnumerable interface that returns an enumerator implemented as an inner class.
        /// </summary>
        /// <returns>enumerator instance.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Provides simple enumeration over this JSArray.
        /// </summary>
        private class JSArrayEnumerator : IEnumerator<object>
        {

            public JSArrayEnumerator(JSArray array)
            {
                _array = array;
                // The length is captured once, so elements added to or removed from the script
                // array after enumeration starts are not seen, and reads past a shrunken end go to
                // the script object.
                _length = array.Length;
            }

            #region Variables

            /// <summary>
            /// The array to enumerate over.
            /// </summary>
            private readonly JSArray _array;

            /// <summary>
            /// The index of the current element in the enumeration.
            /// </summary>
            private int _currentIndex = -1;

            /// <summary>
            /// The length of the array to enumerate over.
            /// </summary>
            private readonly int _length;

            #endregion Variables

            #region IEnumerator<object> Members

            public void Dispose()
            {
                //no disposable resources in this iterator.
            }

            [DebuggerStepThrough]
            public bool MoveNext()
            {
                // Starting from -1, the first call moves to index 0; with a length of 0 the first
                // call already returns false.
                _currentIndex++;
                return _currentIndex < _length;
            }

            public void Reset()
            {
                _currentIndex = -1;
            }

            public object Current
            {
                [DebuggerStepThrough]
                get
                {
                    // Before the first MoveNext or after the end, reading Current throws instead
                    // of querying the script object with an index outside the range.
                    if ((_currentIndex == -1) || (_currentIndex >= _length))
                    {
                        throw new System.InvalidOperationException();
                    }
                    return _array[_currentIndex];
                }
            }

            #endregion IEnumerator<object> Members

            #region IEnumerator Members

            object IEnumerator.Current
            {
                [DebuggerStepThrough]
                get { return Current; }
            } 

            #endregion IEnumerator Members
        }
    }
}
