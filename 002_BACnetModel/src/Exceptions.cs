/*
 * Defines the exception types for BACnetModel: a root type derived from ApplicationException and
 * subtypes that mostly differ only by their type, so a thrower can pick a specific case and a
 * caller can catch either that case or the root. ObjectParseException also records the column and
 * line number of a field that failed to parse, and builds its message from them while wrapping the
 * cause as the inner exception. OblerioTermException, in its own namespace, keeps an error id
 * beside its message and cannot carry an inner exception.
 */
using System;

namespace BACnetModel
{
    /// <summary>
    /// Root of every type here, since each other exception derives from it directly. A single catch
    /// on this type handles all of them, and because it extends ApplicationException, a catch on
    /// that type or on Exception covers them too.
    /// </summary>
    public class OblerioAppException : ApplicationException
    {
        /// <summary>
        /// The three constructors map onto the matching ApplicationException ones; the form taking
        /// an inner exception keeps the original error reachable through InnerException.
        /// </summary>
        public OblerioAppException(string message, Exception inner) : base(message, inner) { }
        public OblerioAppException(string message) : base(message) { }
        public OblerioAppException() { }
    }


    /// <summary>
    /// This type and every one below add no members and only pass their arguments to the base. They
    /// exist so callers can catch each case by type. A catch for one of them must come before a
    /// catch for OblerioAppException, since C# rejects a clause an earlier one already covers.
    /// </summary>
    public class DeviceNotFoundExcepton : OblerioAppException
    {
        public DeviceNotFoundExcepton(string message, Exception inner) : base(message, inner) { }
        public DeviceNotFoundExcepton(string message) : base(message) { }
        public DeviceNotFoundExcepton() { }
    }

    public class PoolNotFoundExcepton : OblerioAppException
    {
        public PoolNotFoundExcepton(string message, Exception inner) : base(message, inner) { }
        public PoolNotFoundExcepton(string message) : base(message) { }
        public PoolNotFoundExcepton() { }
    }

    public class NoParentException : OblerioAppException
    {
        public NoParentException(string message, Exception inner) : base(message, inner) { }
        public NoParentException(string message) : base(message) { }
        public NoParentException() { }
    }

    public class OblerioXMLDeserializeException : OblerioAppException
    {
        public OblerioXMLDeserializeException(string message, Exception inner) : base(message, inner) { }
        public OblerioXMLDeserializeException(string message) : base(message) { }
        public OblerioXMLDeserializeException() { }
    }


    public class WrongBacValTypeException : OblerioAppException
    {
        public WrongBacValTypeException(string message, Exception inner) : base(message, inner) { }
        public WrongBacValTypeException(string message) : base(message) { }
        public WrongBacValTypeException() { }
    }

    public class SetValueException : OblerioAppException
    {
        public SetValueException(string message, Exception inner) : base(message, inner) { }
        public SetValueException(string message) : base(message) { }
        public SetValueException() { }
    }

    public class BacInfoException : OblerioAppException
    {
        public BacInfoException(string message, Exception inner) : base(message, inner) { }
        public BacInfoException(string message) : base(message) { }
        public BacInfoException() { }
    }

    public class OblerioInvalidValueException : OblerioAppException
    {
        public OblerioInvalidValueException(string message, Exception inner) : base(message, inner) { }
        public OblerioInvalidValueException(string message) : base(message) { }
        public OblerioInvalidValueException() { }
    }

    public class OblerioValueNotEditableException : OblerioAppException
    {
        public OblerioValueNotEditableException(string message, Exception inner) : base(message, inner) { }
        public OblerioValueNotEditableException(string message) : base(message) { }
        public OblerioValueNotEditableException() { }
    }

    public class OblerioValueNotAllowedException : OblerioAppException
    {
        public OblerioValueNotAllowedException(string message, Exception inner) : base(message, inner) { }
        public OblerioValueNotAllowedException(string message) : base(message) { }
        public OblerioValueNotAllowedException() { }
    }

    public class OblerioMissingValueException : OblerioAppException
    {
        public OblerioMissingValueException(string message, Exception inner) : base(message, inner) { }
        public OblerioMissingValueException(string message) : base(message) { }
        public OblerioMissingValueException() { }
    }

    public class OblerioCannotExecuteCommandException : OblerioAppException
    {
        public OblerioCannotExecuteCommandException(string message, Exception inner) : base(message, inner) { }
        public OblerioCannotExecuteCommandException(string message) : base(message) { }
        public OblerioCannotExecuteCommandException() { }
    }
}

namespace BACnetModel
{
    /// <summary>
    /// A field of an EDE row could not be parsed: the column and line of the row and the cause.
    /// </summary>
    public class ObjectParseException : OblerioAppException
    {
        /// <summary>
        /// Set only in the constructor and exposed through read-only properties, so a caught
        /// instance always reports the position it was created with.
        /// </summary>
        private uint m_column;
        private uint m_lineNumber;

        public ObjectParseException(uint column, uint lineNumber, Exception inner)
            : base("Column " + column + " in line " + lineNumber + " could not be parsed.", inner)
        {
            m_column = column;
            m_lineNumber = lineNumber;
        }

        public uint Column { get { return m_column; } }
        public uint LineNumber { get { return m_lineNumber; } }
    }
}

namespace BACnetModel.Terminal
{
    /// <summary>
    /// An error in the terminal definitions or in a terminal address of an EDE row; ErrorId names
    /// the message in the BACnetModel.Terminal resources.
    /// </summary>
    public class OblerioTermException : OblerioAppException
    {
        /// <summary>
        /// Stored exactly as given, null included, and there is no setter, so it never changes
        /// after construction.
        /// </summary>
        private string m_errorId;

        /// <summary>
        /// Unlike the other types here, this one has a single constructor and takes no inner
        /// exception, so an underlying cause cannot be chained onto it.
        /// </summary>
        public OblerioTermException(string message, string errorId) : base(message)
        {
            m_errorId = errorId;
        }

        /// <summary>
        /// Returns the id passed to the constructor unchanged.
        /// </summary>
        public string ErrorId { get { return m_errorId; } }
    }
}
