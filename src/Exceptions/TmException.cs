using System;

namespace Agilent.TMFramework.ComponentModel.Exceptions
{
	/// <summary>
	/// Base of the exceptions raised by the TM Framework.
	/// </summary>
	public class TmException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the TmException class with a message.
		/// </summary>
		public TmException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the TmException class with a message and the exception that caused it.
		/// </summary>
		public TmException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	/// <summary>
	/// Raised when a component is asked for a state transition its current state does not allow.
	/// </summary>
	public class InvalidStateTransitionException : TmException
	{
		/// <summary>
		/// Initializes a new instance of the InvalidStateTransitionException class with a message.
		/// </summary>
		public InvalidStateTransitionException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Raised when a disposed component is used.
	/// </summary>
	public class ObjectExposeException : TmException
	{
		/// <summary>
		/// Initializes a new instance of the ObjectExposeException class with a message.
		/// </summary>
		public ObjectExposeException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Raised at a pause point when an abort was requested.
	/// </summary>
	public class AbortedException : TmException
	{
		/// <summary>
		/// Initializes a new instance of the AbortedException class.
		/// </summary>
		public AbortedException() : base(null)
		{
		}
	}

	/// <summary>
	/// Raised at a pause point when a stop was requested.
	/// </summary>
	public class StoppedException : TmException
	{
		/// <summary>
		/// Initializes a new instance of the StoppedException class.
		/// </summary>
		public StoppedException() : base(null)
		{
		}
	}

	/// <summary>
	/// Raised when a configuration data adapter is asked for by a name that is not in the adapter collection.
	/// </summary>
	public class ConfigurationDataAdapterNotSetException : TmException
	{
		/// <summary>
		/// Initializes a new instance of the ConfigurationDataAdapterNotSetException class with a message.
		/// </summary>
		public ConfigurationDataAdapterNotSetException(string message) : base(message)
		{
		}
	}
}
