/*
 * An exception type whose message constructors all chain to the base message-and-inner-exception
 * constructor, plus a serialization constructor.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

#endregion

namespace SystemUtility.Ini
{
    [Serializable] 
    public class IniException : ApplicationException 
    {
        /// <summary>
        /// With no arguments, the message is the literal "IniException" and there is no inner
        /// exception.
        /// </summary>
        public IniException() : this( "IniException", null ) 
        {
        }

        public IniException( string pMessage ) : this( pMessage, null ) 
        {
        }

        public IniException( string pMessage, Exception pInnerException ) : base( pMessage, pInnerException ) 
        {
        }

        /// <summary>
        /// Used by runtime serialization to rebuild the exception; the base class restores its
        /// state.
        /// </summary>
        public IniException( SerializationInfo pInfo, StreamingContext pContext ) : base( pInfo, pContext ) 
        {
        }
    }
}
