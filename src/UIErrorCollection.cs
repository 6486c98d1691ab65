using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Obrotro.Console.Common;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Used to collect errors to display back to the user.
    /// </summary>
    public class UIErrorCollection : IEnumerable<string>
    {
        /// <summary>
        /// Holds a mix of message strings and Exception objects in the order they were added.
        /// Enumeration turns each entry into a user-facing message.
        /// </summary>
        private readonly ArrayList _errors;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIErrorCollection" /> class.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public UIErrorCollection(Exception exception)
            : this()
        {
            Add(exception);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UIErrorCollection" /> class.
        /// </summary>
        public UIErrorCollection()
        {
            _errors = new ArrayList();
        }

        /// <summary>
        /// Adds the specified error exception.
        /// </summary>
        /// <param name="errorException">The error exception.</param>
        public void Add(Exception errorException)
        {
            _errors.Add(errorException);
        }

        /// <summary>
        /// Adds the specified error message.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        public void Add([Localizable(true)]
                        string errorMessage)
        {
            _errors.Add(errorMessage);
        }

        /// <summary>
        /// Adds the specified errors.
        /// </summary>
        /// <param name="errors">The errors.</param>
        public void Add(UIErrorCollection errors)
        {
            // Copies the other collection's entries in order, keeping each as a string or an
            // exception.
            _errors.AddRange(errors._errors);
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count
        {
            get { return _errors.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether we contain an exception.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [error is exception]; otherwise, <c>false</c>.
        /// </value>
        public bool ErrorIsException
        {
            // True only for exactly one entry that is an Exception. Two exceptions, or one
            // exception plus a message, give false.
            get { return _errors.Count == 1 && _errors[0] is Exception; }
        }

        /// <summary>
        /// Gets the error exception.
        /// </summary>
        /// <value>
        /// The error exception.
        /// </value>
        public Exception ErrorException
        {
            // Null when the count is not 1, or when the single entry is a message string.
            get { return _errors.Count == 1 ? _errors[0] as Exception : null; }
        }

        /// <summary>
        /// The non-generic enumerator delegates to the generic one, so both yield the same friendly
        /// messages.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.IEnumerator" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<string> GetEnumerator()
        {
            foreach (var error in _errors)
            {
                var message = error as string;
                // Strings pass through unchanged. Any other entry is cast to Exception, so a null
                // entry reaches GetFriendlyExceptionMessage as a null exception.
                yield return message ?? ExceptionHelper.GetFriendlyExceptionMessage((Exception) error);
            }
        }
    }
}
