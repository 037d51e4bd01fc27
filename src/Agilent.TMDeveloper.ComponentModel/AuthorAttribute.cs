/*
 * Attribute that records an author string on a class or interface, readable later through the
 * Author property.
 */
using System;

namespace Agilent.TMDeveloper.ComponentModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class AuthorAttribute : Attribute
    {
        public AuthorAttribute(string author)
        {
            Author = author;
        }

        public string Author { get; private set; }
    }
}
