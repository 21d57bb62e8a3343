/*
 * Numbers every classifier from one static counter shared by classes and all data types, starting
 * at 1. The name is copied into InstanceClassName, and InstanceTypeName becomes the type's full
 * name, such as System.Int32, or Undefined when no type is given.
 */
using System;
using System.Xml.Serialization;

namespace ExcelToEcore.Model
{
    public abstract class EUClassifier : EUBase
    {
        public int ClassifierId { get; set; }
        public string InstanceClassName { get; set; }
        public Type InstanceType { get; set; }
        public Object DefaultInstance { get; set; }
        public string InstanceTypeName { get; set; }

        private static int NR_CLASSIFIERS = 0;

        public EUClassifier(string name, Type instanceType = null) : base(name)
        {
            NR_CLASSIFIERS++;
            this.ClassifierId = NR_CLASSIFIERS;
            this.InstanceClassName = name;
            this.InstanceType = instanceType;
            this.InstanceTypeName = instanceType == null ? "Undefined" : instanceType.FullName;
        }

        internal EUClassifier() : base() { }
    }
}
