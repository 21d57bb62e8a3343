/*
 * Provides one shared Double data type. It is created on the first request, which is when it draws
 * its classifier ID, and reused after that.
 */
using System;

namespace ExcelToEcore.Model
{
    public class EUDataTypeDouble : EUDataType
    {
        static EUDataTypeDouble SingletonInstance = null;
        public static EUDataTypeDouble GetEUDataTypeDouble()
        {
            if (SingletonInstance == null)
                SingletonInstance = new EUDataTypeDouble();

            return SingletonInstance;
        }

        private EUDataTypeDouble() : base("Double", typeof(double), true) { }
    }
}
