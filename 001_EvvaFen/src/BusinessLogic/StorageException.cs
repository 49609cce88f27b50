/*
 * Exception subclass with only the standard message and message-plus-inner-exception constructors.
 */
using EvvaFen.Storage;
using System;

namespace EvvaFen.BusinessLogic
{
    internal class StorageException : Exception
    {
        public StorageException(string message) : base(message)
        {
        }

        public StorageException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
