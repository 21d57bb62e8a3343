/*
 * Provides one shared Boolean data type. The first call creates it and takes the next classifier
 * ID at that moment; later calls return the same object.
 */
using System;

namespace ExcelToEcore.Model
{
    public class EUDataTypeBool : EUDataType
    {
        static EUDataTypeBool SingletonInstance = null;
        public static EUDataTypeBool GetEUDataTypeBool()
        {
            if (SingletonInstance == null)
                SingletonInstance = new EUDataTypeBool();

            return SingletonInstance;
        }

        private EUDataTypeBool() : base("Boolean", typeof(Boolean), true) { }
    }
}
