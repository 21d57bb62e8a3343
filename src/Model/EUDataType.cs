/*
 * Adds a Serializable flag to classifiers that stand for data types. Every data type in this model
 * passes true.
 */
using System;

namespace ExcelToEcore.Model
{
    public abstract class EUDataType : EUClassifier
    {
        public bool Serializable { get; set; }
        
        protected EUDataType(string name, Type instanceType, bool serializable) : base(name, instanceType)
        {
            this.Serializable = serializable;
        }

        protected EUDataType() : base() { }
    }
}
