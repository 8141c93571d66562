/*
 * Defines an exception type that carries a content string as its message.
 */
using System;
using Newtonsoft.Json;

namespace Eleven.DAL.Kinvey
{
    public class ElevenKinveyDalException : Exception
    {
        /// <summary>
        /// The content string is passed unchanged to the base message.
        /// </summary>
        public ElevenKinveyDalException(string content) : base(content) { }
    }
}
