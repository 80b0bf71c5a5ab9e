using System;
using System.Runtime.Serialization;

namespace Net.Torrora.AutoUpdateLib.Model
{
	/// <summary>
	/// The UpdateException is thrown whenever an update error is encountered.
	/// </summary>
	public class UpdateException : SystemException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateException"/> class with default properties.
		/// </summary>
		public UpdateException()
		{} 
        /// <summary>
		/// Initializes a new instance of the <see cref="UpdateException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that explains the reason for this exception.</param>
		public UpdateException(string message) : base(message) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that explains the reason for this exception.</param>
		/// <param name="innerException">The inner exception.</param>
		public UpdateException(string message, Exception innerException): base(message, innerException) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateException"/> class with serialized data.
		/// </summary>
		/// <param name="info"><see cref="SerializationInfo"/>, The object that holds the serialized object data.</param>
		/// <param name="context"><see cref="StreamingContext"/>, The contextual information about the source or destination.</param>
		/// <remarks>
		/// UpdateException constructor is needed for serialization when an exception propagates from a remoting server to the client.
		/// This constructor overloading is required by the .NET Framework.
		/// </remarks>
		protected UpdateException(SerializationInfo info, StreamingContext context) : base(info, context){}
	}
}
