/*
 * Gives every model element a required name: the public constructor throws ArgumentException on a
 * null or empty name, while a name of only whitespace passes.
 */
using System;
using System.Xml.Serialization;

namespace ExcelToEcore.Model
{
    public abstract class EUBase
    {
        public string Name { get; set; }

        public EUBase(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("The calssifier has to have a name!");

            Name = name;
        }

        internal EUBase() { }
    }
}
