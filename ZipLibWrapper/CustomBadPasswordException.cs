/*
 * An exception type, marked serializable, that adds nothing to Exception beyond its four
 * constructors, each of which passes its arguments to the matching base constructor.
 */
using System;

namespace ZipLibWrapper {
    [Serializable]
    public class CustomBadPasswordException : Exception {
        #region Constructors

        public CustomBadPasswordException() {
        }

        public CustomBadPasswordException(string message)
            : base(message) {
        }

        public CustomBadPasswordException(string message, Exception inner) : base(message, inner) {
        }

        /// <summary>
        /// Lets serialization rebuild an instance from stored data, as the Serializable attribute
        /// requires.
        /// </summary>
        protected CustomBadPasswordException(
            System.Runtime.Serialization.SerializationInfo serializationInfo, 
            System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {

        }

        #endregion
    }
}
