/*
 * Provides one shared Int32 data type. The first call builds it with the next classifier ID, and
 * every later call returns that same instance.
 */
using System;

namespace ExcelToEcore.Model
{
    public class EUDataTypeInt : EUDataType
    {
        static EUDataTypeInt SingletonInstance = null;
        public static EUDataTypeInt GetEUDataTypeInt()
        {
            if (SingletonInstance == null)
                SingletonInstance = new EUDataTypeInt();

            return SingletonInstance;
        }

        private EUDataTypeInt() : base("Int32", typeof(int), true) { }
    }
}
